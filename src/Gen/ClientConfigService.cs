/*
 * Builds Service.Async requests for client configuration under the service name
 * "ClientConfigService", each with the shared client, a camelCase method name and its arguments.
 */
namespace Gen {
	public class ClientConfigService
	{
		private readonly DALRITRO.Client.UserClient _client;

		public ClientConfigService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		public Service.Async<FUpdate> GetConfig()
		{
			return new Service.Async<FUpdate>(_client,
				"ClientConfigService",
				"getConfig",
				new object[]{});
		}

		public Service.Async<FUpdate> GetConfigFile(string filename)
		{
			return new Service.Async<FUpdate>(_client,
				"ClientConfigService",
				"getConfigFile",
				new object[]{filename});
		}

		public Service.Async<FUpdate> GetPhoneVerifyingProviders()
		{
			return new Service.Async<FUpdate>(_client,
				"ClientConfigService",
				"getPhoneVerifyingProviders",
				new object[]{});
		}

		/// <summary>
		/// Unlike the other three methods, the result is typed as FRegistrationConfig rather than
		/// the general FUpdate.
		/// </summary>
		public Service.Async<FRegistrationConfig> GetRegistrationConfig()
		{
			return new Service.Async<FRegistrationConfig>(_client,
				"ClientConfigService",
				"getRegistrationConfig",
				new object[]{});
		}


	}
}
