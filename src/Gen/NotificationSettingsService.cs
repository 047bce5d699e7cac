/*
 * Reads and toggles notification settings through Service.Async requests under
 * "NotificationSettingsService". GetNotificationSettings returns the whole FNotificationSettings,
 * while each Notify method switches one kind of notification with a single bool and has an object
 * result. Every request is built from the same shared client, a camelCase method name and an
 * argument array.
 */
namespace Gen {
	public class NotificationSettingsService
	{
		/// <summary>
		/// Readonly and set in the constructor, so all requests from one instance share a client.
		/// </summary>
		private readonly DALRITRO.Client.UserClient _client;

		public NotificationSettingsService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		public Service.Async<FNotificationSettings> GetNotificationSettings()
		{
			return new Service.Async<FNotificationSettings>(_client,
				"NotificationSettingsService",
				"getNotificationSettings",
				new object[]{});
		}

		/// <summary>
		/// The bool is the only argument; passing false still builds a request, with enabled set to
		/// false, rather than skipping the call.
		/// </summary>
		public Service.Async<object> NotifyAboutAuctionBetOvertaken(bool enabled)
		{
			return new Service.Async<object>(_client,
				"NotificationSettingsService",
				"notifyAboutAuctionBetOvertaken",
				new object[]{enabled});
		}

		public Service.Async<object> NotifyAboutAuctionWin(bool enabled)
		{
			return new Service.Async<object>(_client,
				"NotificationSettingsService",
				"notifyAboutAuctionWin",
				new object[]{enabled});
		}

		public Service.Async<object> NotifyAboutChallengeFinish(bool enabled)
		{
			return new Service.Async<object>(_client,
				"NotificationSettingsService",
				"notifyAboutChallengeFinish",
				new object[]{enabled});
		}

		public Service.Async<object> NotifyAboutChallengeWin(bool enabled)
		{
			return new Service.Async<object>(_client,
				"NotificationSettingsService",
				"notifyAboutChallengeWin",
				new object[]{enabled});
		}

		public Service.Async<object> NotifyAboutChatMessage(bool enabled)
		{
			return new Service.Async<object>(_client,
				"NotificationSettingsService",
				"notifyAboutChatMessage",
				new object[]{enabled});
		}

		public Service.Async<object> NotifyAboutMutualSympathy(bool enabled)
		{
			return new Service.Async<object>(_client,
				"NotificationSettingsService",
				"notifyAboutMutualSympathy",
				new object[]{enabled});
		}

		/// <summary>
		/// NotifyAboutSympathy and NotifyAboutMutualSympathy are separate requests, so each setting
		/// is switched on its own.
		/// </summary>
		public Service.Async<object> NotifyAboutSympathy(bool enabled)
		{
			return new Service.Async<object>(_client,
				"NotificationSettingsService",
				"notifyAboutSympathy",
				new object[]{enabled});
		}

		public Service.Async<object> NotifyAboutTowerPayment(bool enabled)
		{
			return new Service.Async<object>(_client,
				"NotificationSettingsService",
				"notifyAboutTowerPayment",
				new object[]{enabled});
		}


	}
}
