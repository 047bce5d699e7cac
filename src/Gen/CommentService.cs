/*
 * Builds Service.Async requests for comments attached to an object, under the service name
 * "CommentService", from the shared client, a camelCase method name and the arguments in order.
 */
namespace Gen {
	public class CommentService
	{
		private readonly DALRITRO.Client.UserClient _client;

		public CommentService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		/// <summary>
		/// The typed result is an FUUID for the new comment; the anonymously flag goes along as the
		/// third argument.
		/// </summary>
		public Service.Async<FUUID> AddCommentForObject(FUUID objectId, string text, bool anonymously)
		{
			return new Service.Async<FUUID>(_client,
				"CommentService",
				"addCommentForObject",
				new object[]{objectId, text, anonymously});
		}

		/// <summary>
		/// The order matters here: commentId comes first, whereas UpdateCommentText puts objectId
		/// first.
		/// </summary>
		public Service.Async<bool> DeleteCommentForObject(FUUID commentId, FUUID objectId)
		{
			return new Service.Async<bool>(_client,
				"CommentService",
				"deleteCommentForObject",
				new object[]{commentId, objectId});
		}

		public Service.Async<FCommentsUpdate> GetCommentsForObject(FUUID objectId, FUUID fromMessageId)
		{
			return new Service.Async<FCommentsUpdate>(_client,
				"CommentService",
				"getCommentsForObject",
				new object[]{objectId, fromMessageId});
		}

		public Service.Async<bool> UpdateCommentText(FUUID objectId, FUUID commentId, string text)
		{
			return new Service.Async<bool>(_client,
				"CommentService",
				"updateCommentText",
				new object[]{objectId, commentId, text});
		}


	}
}
