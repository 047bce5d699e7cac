/*
 * Persists client state as PlayerPrefs entries: credentials, portal host, locale choices, a dev
 * flag and per-locale translation tables. Every string setter goes through SetString, which saves
 * PlayerPrefs right after each write. Translations use keys "translationMap." and
 * "translationVersion." followed by the locale, plus a comma-joined index of saved locales.
 * GetTranslateVersions and GetTranslateMaps walk only that index, so they return a locale only if
 * SaveTranslation has recorded it there.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace DALRITRO.Client
{
	/// <summary>
	/// Keeps the settings in PlayerPrefs. A value never set reads as null. Translation maps are
	/// stored as JSON per locale, next to their version and the list of locales saved.
	/// </summary>
	public class UserClientSettingsImpl : IUserClientSettings
	{
		private const string TranslationLocales = "translationLocales";

		public bool IsDevTouchMoveMap()
		{
			// An unset key reads as 0, so the flag defaults to false; any stored value other than
			// 1 also reads as false.
			return PlayerPrefs.GetInt("devTouchMoveMap") == 1;
		}

		public void SetDevTouchMoveMap(bool devTouchMoveMap)
		{
			// Unlike the string setters, this does not call PlayerPrefs.Save, so the value reaches
			// storage only on a later save.
			PlayerPrefs.SetInt("devTouchMoveMap", devTouchMoveMap ? 1 : 0);
		}

		public string GetToken()
		{
			return PlayerPrefs.GetString("token", null);
		}

		public void SetToken(string newToken)
		{
			SetString("token", newToken);
		}

		public string GetSessionId()
		{
			return PlayerPrefs.GetString("sessionId", null);
		}

		public void SetSessionId(string sessionId)
		{
			SetString("sessionId", sessionId);
		}

		public string GetPhone()
		{
			return PlayerPrefs.GetString("phone", null);
		}

		public void SetPhone(string newPhone)
		{
			SetString("phone", newPhone);
		}

		public string GetLocale()
		{
			return PlayerPrefs.GetString("locale", null);
		}

		public void SetLocale(string locale)
		{
			SetString("locale", locale);
		}

		public string GetAvailableLocales()
		{
			return PlayerPrefs.GetString("availableLocales", null);
		}

		public string GetTranslationVersion(string locale)
		{
			return PlayerPrefs.GetString("translationVersion." + locale, null);
		}

		public Dictionary<string, object> GetTranslationMap(string locale)
		{
			string json = PlayerPrefs.GetString("translationMap." + locale, null);
			// Null means nothing was saved for the locale, which lets callers tell a missing table
			// from an empty one.
			if (json == null)
			{
				return null;
			}
			var map = new Dictionary<string, object>();
			// The JSON is read back as string to string, so every value in the returned map is a
			// string; the copy widens it to the object-valued map type that SaveTranslation takes.
			foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, string>>(json))
			{
				map[entry.Key] = entry.Value;
			}
			return map;
		}

		public void SaveTranslation(Dictionary<string, object> translationMap, string version, string locale)
		{
			// Map and version are written before the index, so a locale enters the index only
			// after its data is stored.
			SetString("translationMap." + locale, JsonSerializer.Serialize(translationMap));
			SetString("translationVersion." + locale, version);
			List<string> locales = SavedLocales();
			// Adding only when absent keeps the index free of duplicates; re-saving a known locale
			// overwrites its map and version without rewriting the index.
			if (!locales.Contains(locale))
			{
				locales.Add(locale);
				SetString(TranslationLocales, string.Join(",", locales));
			}
		}

		public Dictionary<string, object> GetTranslateVersions()
		{
			var versions = new Dictionary<string, object>();
			foreach (string locale in SavedLocales())
			{
				versions[locale] = GetTranslationVersion(locale);
			}
			return versions;
		}

		public Dictionary<string, object> GetTranslateMaps()
		{
			var maps = new Dictionary<string, object>();
			foreach (string locale in SavedLocales())
			{
				maps[locale] = GetTranslationMap(locale);
			}
			return maps;
		}

		public void SaveUserId(string userUuid)
		{
			SetString("userUuid", userUuid);
		}

		public string GetUserUuid()
		{
			return PlayerPrefs.GetString("userUuid", null);
		}

		/// <summary>
		/// Saving after every write makes each value durable at once, at the cost of one save per
		/// setter call.
		/// </summary>
		public void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
		}

		public string getPortal()
		{
			return PlayerPrefs.GetString("portalHost", null);
		}

		public void setPortal(string portal)
		{
			SetString("portalHost", portal);
		}

		public string GetSvnRevision()
		{
			return PlayerPrefs.GetString("svnRevision", null);
		}

		public void SetSvnRevision(string svnRevision)
		{
			SetString("svnRevision", svnRevision);
		}

		private List<string> SavedLocales()
		{
			// The default is an empty string rather than null so that an unwritten index yields an
			// empty list, because Split on an empty string would give one empty locale.
			string locales = PlayerPrefs.GetString(TranslationLocales, "");
			return locales.Length == 0 ? new List<string>() : new List<string>(locales.Split(','));
		}
	}
}
