/*
 * Registers the device for push notifications through a single Service.Async request under
 * "PushNotificationClientService".
 */
namespace Gen {
	public class PushNotificationClientService
	{
		private readonly DALRITRO.Client.UserClient _client;

		public PushNotificationClientService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		/// <summary>
		/// offsetSeconds is an int sent fourth, after the provider name, registration id and
		/// language strings.
		/// </summary>
		public Service.Async<FUpdate> UpdatePushDevice(string providerName, string registrationId, string language, int offsetSeconds)
		{
			return new Service.Async<FUpdate>(_client,
				"PushNotificationClientService",
				"updatePushDevice",
				new object[]{providerName, registrationId, language, offsetSeconds});
		}


	}
}
