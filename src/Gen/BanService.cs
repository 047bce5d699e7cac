/*
 * Wraps each ban and report operation as a Service.Async typed by its expected result. Each one is
 * built from the shared client, the service name "BanService", a camelCase method name and the
 * arguments in parameter order. The methods keep no state of their own beyond the client and don't
 * depend on each other, so they can be called in any order.
 */
namespace Gen {
	public class BanService
	{
		/// <summary>
		/// Set once by the constructor and handed to every Async this instance creates, so all
		/// calls go through the same client.
		/// </summary>
		private readonly DALRITRO.Client.UserClient _client;

		public BanService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		/// <summary>
		/// Takes no arguments, so the argument array is empty rather than null; the object type
		/// argument carries no typed result.
		/// </summary>
		public Service.Async<object> AcceptWarning()
		{
			return new Service.Async<object>(_client,
				"BanService",
				"acceptWarning",
				new object[]{});
		}

		public Service.Async<FUpdate> GetUserBanUpdate()
		{
			return new Service.Async<FUpdate>(_client,
				"BanService",
				"getUserBanUpdate",
				new object[]{});
		}

		public Service.Async<object> ReportBan(string email, string text)
		{
			return new Service.Async<object>(_client,
				"BanService",
				"reportBan",
				new object[]{email, text});
		}

		public Service.Async<bool> ReportComment(FUUID userId, FUUID commentId, FBanReason banReason)
		{
			return new Service.Async<bool>(_client,
				"BanService",
				"reportComment",
				new object[]{userId, commentId, banReason});
		}

		public Service.Async<bool> ReportPrivateTower(FUUID userId, FUUID towerId, FBanReason banReason)
		{
			return new Service.Async<bool>(_client,
				"BanService",
				"reportPrivateTower",
				new object[]{userId, towerId, banReason});
		}

		public Service.Async<bool> ReportPublication(FUUID userId, FUUID publicationId, FBanReason banReason)
		{
			return new Service.Async<bool>(_client,
				"BanService",
				"reportPublication",
				new object[]{userId, publicationId, banReason});
		}

		public Service.Async<bool> ReportSelfie(FUUID userId, FUUID towerId, FUUID publicationId, FBanReason banReason)
		{
			return new Service.Async<bool>(_client,
				"BanService",
				"reportSelfie",
				new object[]{userId, towerId, publicationId, banReason});
		}

		public Service.Async<bool> ReportUser(FUUID userId, FBanReason banReason)
		{
			return new Service.Async<bool>(_client,
				"BanService",
				"reportUser",
				new object[]{userId, banReason});
		}


	}
}
