/*
 * Wraps publication operations as Service.Async requests under "PublicationService", each made
 * from the shared client, a camelCase method name and its arguments in parameter order. List reads
 * return FPublicationsUpdate and take a fromPublicationId as their starting point. Single reads
 * return FPublication or FUpdate, and posting or editing returns the resulting FPublication. Likes
 * and dislikes have a bool result, deletion an object one.
 */
namespace Gen {
	public class PublicationService
	{
		/// <summary>
		/// Readonly and shared by every request; set only by the constructor.
		/// </summary>
		private readonly DALRITRO.Client.UserClient _client;

		public PublicationService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		public Service.Async<object> DeletePublication(FUUID publicationId)
		{
			return new Service.Async<object>(_client,
				"PublicationService",
				"deletePublication",
				new object[]{publicationId});
		}

		public Service.Async<bool> DislikePublication(FUUID publicationId)
		{
			return new Service.Async<bool>(_client,
				"PublicationService",
				"dislikePublication",
				new object[]{publicationId});
		}

		/// <summary>
		/// Takes the user whose publications are wanted and the id to continue from, in that order;
		/// GetPrivateTowerPublications uses the same shape under another method name.
		/// </summary>
		public Service.Async<FPublicationsUpdate> GetChroniclePublications(FUUID userId, FUUID fromPublicationId)
		{
			return new Service.Async<FPublicationsUpdate>(_client,
				"PublicationService",
				"getChroniclePublications",
				new object[]{userId, fromPublicationId});
		}

		/// <summary>
		/// Only the starting publication id is sent, with no user id, unlike the chronicle and
		/// private tower lists.
		/// </summary>
		public Service.Async<FPublicationsUpdate> GetFeedPublications(FUUID fromPublicationId)
		{
			return new Service.Async<FPublicationsUpdate>(_client,
				"PublicationService",
				"getFeedPublications",
				new object[]{fromPublicationId});
		}

		/// <summary>
		/// The result type is a plain List of FSimpleUser rather than an update wrapper.
		/// </summary>
		public Service.Async<System.Collections.Generic.List<FSimpleUser>> GetLikedUsersList(FUUID publicationId)
		{
			return new Service.Async<System.Collections.Generic.List<FSimpleUser>>(_client,
				"PublicationService",
				"getLikedUsersList",
				new object[]{publicationId});
		}

		public Service.Async<FPublicationsUpdate> GetPrivateTowerPublications(FUUID userId, FUUID fromPublicationId)
		{
			return new Service.Async<FPublicationsUpdate>(_client,
				"PublicationService",
				"getPrivateTowerPublications",
				new object[]{userId, fromPublicationId});
		}

		public Service.Async<FPublication> GetPublication(FUUID publicationId)
		{
			return new Service.Async<FPublication>(_client,
				"PublicationService",
				"getPublication",
				new object[]{publicationId});
		}

		public Service.Async<FUpdate> GetPublicationScreen(FUUID publicationId)
		{
			return new Service.Async<FUpdate>(_client,
				"PublicationService",
				"getPublicationScreen",
				new object[]{publicationId});
		}

		/// <summary>
		/// The whole FUUIDList is one entry in the argument array.
		/// </summary>
		public Service.Async<FPublicationsUpdate> GetPublications(FUUIDList publicationIds)
		{
			return new Service.Async<FPublicationsUpdate>(_client,
				"PublicationService",
				"getPublications",
				new object[]{publicationIds});
		}

		public Service.Async<bool> LikePublication(FUUID publicationId)
		{
			return new Service.Async<bool>(_client,
				"PublicationService",
				"likePublication",
				new object[]{publicationId});
		}

		/// <summary>
		/// No user id is passed here, unlike PostPublication, which sends userId first.
		/// </summary>
		public Service.Async<FPublication> PostPrivateTower(string text, FUUID imageId)
		{
			return new Service.Async<FPublication>(_client,
				"PublicationService",
				"postPrivateTower",
				new object[]{text, imageId});
		}

		public Service.Async<FPublication> PostPublication(FUUID userId, string text, FUUID imageId)
		{
			return new Service.Async<FPublication>(_client,
				"PublicationService",
				"postPublication",
				new object[]{userId, text, imageId});
		}

		/// <summary>
		/// A story carries text, a background string and an anonymously flag, but no image id.
		/// </summary>
		public Service.Async<FPublication> PostStory(string text, string background, bool anonymously)
		{
			return new Service.Async<FPublication>(_client,
				"PublicationService",
				"postStory",
				new object[]{text, background, anonymously});
		}

		/// <summary>
		/// Both repost methods pass only an id and text; UpdateRepost uses the same order,
		/// publicationId then text.
		/// </summary>
		public Service.Async<FPublication> RepostPublication(FUUID publicationId, string text)
		{
			return new Service.Async<FPublication>(_client,
				"PublicationService",
				"repostPublication",
				new object[]{publicationId, text});
		}

		public Service.Async<FPublication> UpdatePrivateTower(FUUID publicationId, string text, FUUID imageId)
		{
			return new Service.Async<FPublication>(_client,
				"PublicationService",
				"updatePrivateTower",
				new object[]{publicationId, text, imageId});
		}

		public Service.Async<FPublication> UpdatePublication(FUUID publicationId, string text, FUUID imageId)
		{
			return new Service.Async<FPublication>(_client,
				"PublicationService",
				"updatePublication",
				new object[]{publicationId, text, imageId});
		}

		public Service.Async<FPublication> UpdateRepost(FUUID publicationId, string text)
		{
			return new Service.Async<FPublication>(_client,
				"PublicationService",
				"updateRepost",
				new object[]{publicationId, text});
		}

		/// <summary>
		/// storyId comes first, followed by the same three values PostStory sends, in the same
		/// order.
		/// </summary>
		public Service.Async<FPublication> UpdateStory(FUUID storyId, string text, string background, bool anonymously)
		{
			return new Service.Async<FPublication>(_client,
				"PublicationService",
				"updateStory",
				new object[]{storyId, text, background, anonymously});
		}


	}
}
