/*
 * Declares the user settings contract the client reads and writes: paired getters and setters for
 * a dev map flag, token, session id, phone, locale, portal and revision, plus per-locale
 * translation maps and versions.
 */
using System.Collections.Generic;

namespace DALRITRO.Client
{
	public interface IUserClientSettings
	{
		bool IsDevTouchMoveMap();

		void SetDevTouchMoveMap(bool devTouchMoveMap);

		string GetToken();

		void SetToken(string newToken);

		string GetSessionId();

		void SetSessionId(string sessionId);

		string GetPhone();

		void SetPhone(string newPhone);

		string GetLocale();

		void SetLocale(string locale);

		string GetAvailableLocales();

		string GetTranslationVersion(string locale);

		Dictionary<string, object> GetTranslationMap(string locale);

		void SaveTranslation(Dictionary<string, object> translationMap, string version, string locale);

		Dictionary<string, object> GetTranslateVersions();

		Dictionary<string, object> GetTranslateMaps();

		/// <summary>
		/// Stored by SaveUserId but read back through GetUserUuid; SetString writes any key.
		/// </summary>
		void SaveUserId(string userUuid);

		string GetUserUuid();

		void SetString(string key, string value);

		string getPortal();

		void setPortal(string portal);

		string GetSvnRevision();

		void SetSvnRevision(string svnRevision);
	}
}
