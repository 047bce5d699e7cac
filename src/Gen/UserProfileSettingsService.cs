/*
 * Reads and writes user settings through Service.Async requests under
 * "UserProfileSettingsService". The same FUserSettings type serves as the result of
 * GetUserSettings and the argument of SetUserSettings.
 */
namespace Gen {
	public class UserProfileSettingsService
	{
		private readonly DALRITRO.Client.UserClient _client;

		public UserProfileSettingsService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		public Service.Async<FUserSettings> GetUserSettings()
		{
			return new Service.Async<FUserSettings>(_client,
				"UserProfileSettingsService",
				"getUserSettings",
				new object[]{});
		}

		/// <summary>
		/// Two ids are sent, imageId first, then avatarId.
		/// </summary>
		public Service.Async<object> SetProfileAvatarImage(FUUID imageId, FUUID avatarId)
		{
			return new Service.Async<object>(_client,
				"UserProfileSettingsService",
				"setProfileAvatarImage",
				new object[]{imageId, avatarId});
		}

		public Service.Async<object> SetUserSettings(FUserSettings settings)
		{
			return new Service.Async<object>(_client,
				"UserProfileSettingsService",
				"setUserSettings",
				new object[]{settings});
		}


	}
}
