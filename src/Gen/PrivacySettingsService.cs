/*
 * Reads and changes privacy settings through Service.Async requests under
 * "PrivacySettingsService", each built from the shared client, a camelCase method name and its
 * arguments. Two getters return typed settings, FMapVisibilitySettings and FPrivacySettings, while
 * each setter sends one value and has an object result. Five setters each take an
 * FVisibilitySetting for a different area; map visibility is instead a plain bool sent by
 * SetVisibleOnMap.
 */
namespace Gen {
	public class PrivacySettingsService
	{
		/// <summary>
		/// The same client serves every request of this instance and is assigned once in the
		/// constructor.
		/// </summary>
		private readonly DALRITRO.Client.UserClient _client;

		public PrivacySettingsService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		public Service.Async<FMapVisibilitySettings> GetMapVisibilitySettings()
		{
			return new Service.Async<FMapVisibilitySettings>(_client,
				"PrivacySettingsService",
				"getMapVisibilitySettings",
				new object[]{});
		}

		public Service.Async<FPrivacySettings> GetPrivacySettings()
		{
			return new Service.Async<FPrivacySettings>(_client,
				"PrivacySettingsService",
				"getPrivacySettings",
				new object[]{});
		}

		/// <summary>
		/// The setting is the lone argument; only the method name decides which area it applies to,
		/// comments here.
		/// </summary>
		public Service.Async<object> SetCommentVisibilitySetting(FVisibilitySetting setting)
		{
			return new Service.Async<object>(_client,
				"PrivacySettingsService",
				"setCommentVisibilitySetting",
				new object[]{setting});
		}

		public Service.Async<object> SetFriendRequestVisibilitySetting(FVisibilitySetting setting)
		{
			return new Service.Async<object>(_client,
				"PrivacySettingsService",
				"setFriendRequestVisibilitySetting",
				new object[]{setting});
		}

		public Service.Async<object> SetFriendsVisibilitySetting(FVisibilitySetting setting)
		{
			return new Service.Async<object>(_client,
				"PrivacySettingsService",
				"setFriendsVisibilitySetting",
				new object[]{setting});
		}

		public Service.Async<object> SetProfileVisibilitySetting(FVisibilitySetting setting)
		{
			return new Service.Async<object>(_client,
				"PrivacySettingsService",
				"setProfileVisibilitySetting",
				new object[]{setting});
		}

		public Service.Async<object> SetPublicationVisibilitySetting(FVisibilitySetting setting)
		{
			return new Service.Async<object>(_client,
				"PrivacySettingsService",
				"setPublicationVisibilitySetting",
				new object[]{setting});
		}

		public Service.Async<object> SetVisibleOnMap(bool visibleOnMap)
		{
			return new Service.Async<object>(_client,
				"PrivacySettingsService",
				"setVisibleOnMap",
				new object[]{visibleOnMap});
		}


	}
}
