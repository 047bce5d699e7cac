/*
 * Builds Service.Async requests for journal entries under "JournalService", reusing the shared
 * client for each.
 */
namespace Gen {
	public class JournalService
	{
		private readonly DALRITRO.Client.UserClient _client;

		public JournalService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		/// <summary>
		/// fromTimeStamp is sent as a long; its unit and epoch are not defined here.
		/// </summary>
		public Service.Async<FUpdate> GetJournalEntries(long fromTimeStamp)
		{
			return new Service.Async<FUpdate>(_client,
				"JournalService",
				"getJournalEntries",
				new object[]{fromTimeStamp});
		}

		/// <summary>
		/// Only this method has a typed int result.
		/// </summary>
		public Service.Async<int> GetUnreadCount()
		{
			return new Service.Async<int>(_client,
				"JournalService",
				"getUnreadCount",
				new object[]{});
		}

		public Service.Async<FUpdate> GetUnreadJournalEntries()
		{
			return new Service.Async<FUpdate>(_client,
				"JournalService",
				"getUnreadJournalEntries",
				new object[]{});
		}


	}
}
