/*
 * Asks for client translations through one Service.Async request under "TranslateService", passing
 * an FClientLocaleInfo and expecting an FUpdate.
 */
namespace Gen {
	public class TranslateService
	{
		private readonly DALRITRO.Client.UserClient _client;

		public TranslateService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		public Service.Async<FUpdate> GetClientTranslations(FClientLocaleInfo clientTranslationInfo)
		{
			return new Service.Async<FUpdate>(_client,
				"TranslateService",
				"getClientTranslations",
				new object[]{clientTranslationInfo});
		}


	}
}
