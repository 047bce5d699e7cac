/*
 * Builds Service.Async requests for Facebook login state and friends under the service name
 * "FacebookService", all sharing the one client.
 */
namespace Gen {
	public class FacebookService
	{
		private readonly DALRITRO.Client.UserClient _client;

		public FacebookService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		public Service.Async<FFacebookLoginStatus> GetCurrentStatus()
		{
			return new Service.Async<FFacebookLoginStatus>(_client,
				"FacebookService",
				"getCurrentStatus",
				new object[]{});
		}

		public Service.Async<FFacebookFriends> GetFacebookFriends()
		{
			return new Service.Async<FFacebookFriends>(_client,
				"FacebookService",
				"getFacebookFriends",
				new object[]{});
		}

		/// <summary>
		/// The result is typed as long, unlike the structured result types of the other methods
		/// here.
		/// </summary>
		public Service.Async<long> Logout()
		{
			return new Service.Async<long>(_client,
				"FacebookService",
				"logout",
				new object[]{});
		}

		/// <summary>
		/// The ttl long is sent after the user id and token, in that order.
		/// </summary>
		public Service.Async<FUpdate> UpdateFacebookIdAndToken(string facebookUserId, string token, long ttl)
		{
			return new Service.Async<FUpdate>(_client,
				"FacebookService",
				"updateFacebookIdAndToken",
				new object[]{facebookUserId, token, ttl});
		}


	}
}
