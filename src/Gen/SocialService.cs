/*
 * Builds Service.Async requests for friends, favorites, blocking and profile views under
 * "SocialService", from the shared client, a camelCase method name and the arguments in order.
 * Most actions on another user take only that user's FUUID, and screen-like reads return FUpdate.
 * Result types vary by method: bool, object, lists of FUser or FSimpleUser, or a nullable
 * FFriendRequestStatus.
 */
namespace Gen {
	public class SocialService
	{
		/// <summary>
		/// Readonly client shared by every request this instance creates.
		/// </summary>
		private readonly DALRITRO.Client.UserClient _client;

		public SocialService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		public Service.Async<bool> AddUserToFavorites(FUUID userId)
		{
			return new Service.Async<bool>(_client,
				"SocialService",
				"addUserToFavorites",
				new object[]{userId});
		}

		/// <summary>
		/// Blocking, unblocking, deleting a friend and rejecting or deleting a friend request all
		/// have an object result, unlike the favorites methods, which have a bool one.
		/// </summary>
		public Service.Async<object> BlockUser(FUUID userId)
		{
			return new Service.Async<object>(_client,
				"SocialService",
				"blockUser",
				new object[]{userId});
		}

		public Service.Async<object> DeleteFriend(FUUID userId)
		{
			return new Service.Async<object>(_client,
				"SocialService",
				"deleteFriend",
				new object[]{userId});
		}

		public Service.Async<object> DeleteFriendRequest(FUUID userId)
		{
			return new Service.Async<object>(_client,
				"SocialService",
				"deleteFriendRequest",
				new object[]{userId});
		}

		/// <summary>
		/// Takes no arguments; the blacklist comes back typed as a List of FUser, where GetUsers
		/// returns FSimpleUser.
		/// </summary>
		public Service.Async<System.Collections.Generic.List<FUser>> GetBlacklist()
		{
			return new Service.Async<System.Collections.Generic.List<FUser>>(_client,
				"SocialService",
				"getBlacklist",
				new object[]{});
		}

		public Service.Async<FUpdate> GetMyFriends()
		{
			return new Service.Async<FUpdate>(_client,
				"SocialService",
				"getMyFriends",
				new object[]{});
		}

		public Service.Async<FUpdate> GetMyProfileTab()
		{
			return new Service.Async<FUpdate>(_client,
				"SocialService",
				"getMyProfileTab",
				new object[]{});
		}

		public Service.Async<FUpdate> GetMySubscribePeople()
		{
			return new Service.Async<FUpdate>(_client,
				"SocialService",
				"getMySubscribePeople",
				new object[]{});
		}

		public Service.Async<FUpdate> GetMySubscribeTowers()
		{
			return new Service.Async<FUpdate>(_client,
				"SocialService",
				"getMySubscribeTowers",
				new object[]{});
		}

		public Service.Async<FUpdate> GetNewsTab()
		{
			return new Service.Async<FUpdate>(_client,
				"SocialService",
				"getNewsTab",
				new object[]{});
		}

		public Service.Async<FUpdate> GetOtherFriends(FUUID userId)
		{
			return new Service.Async<FUpdate>(_client,
				"SocialService",
				"getOtherFriends",
				new object[]{userId});
		}

		/// <summary>
		/// The only method here that takes an FUserRequestParams instead of a bare id; the object
		/// goes in as a single array entry.
		/// </summary>
		public Service.Async<FUpdate> GetOtherUser(FUserRequestParams userParams)
		{
			return new Service.Async<FUpdate>(_client,
				"SocialService",
				"getOtherUser",
				new object[]{userParams});
		}

		public Service.Async<FUpdate> GetUserTowers(FUUID userId)
		{
			return new Service.Async<FUpdate>(_client,
				"SocialService",
				"getUserTowers",
				new object[]{userId});
		}

		/// <summary>
		/// The FUUIDList is passed as one argument rather than spread over the array.
		/// </summary>
		public Service.Async<System.Collections.Generic.List<FSimpleUser>> GetUsers(FUUIDList userIds)
		{
			return new Service.Async<System.Collections.Generic.List<FSimpleUser>>(_client,
				"SocialService",
				"getUsers",
				new object[]{userIds});
		}

		public Service.Async<object> RejectFriendRequest(FUUID userId)
		{
			return new Service.Async<object>(_client,
				"SocialService",
				"rejectFriendRequest",
				new object[]{userId});
		}

		public Service.Async<bool> RemoveUserFromFavorites(FUUID userId)
		{
			return new Service.Async<bool>(_client,
				"SocialService",
				"removeUserFromFavorites",
				new object[]{userId});
		}

		/// <summary>
		/// Nullable requires FFriendRequestStatus to be a value type, and the wrapper lets the
		/// typed result also be null.
		/// </summary>
		public Service.Async<System.Nullable<FFriendRequestStatus>> SendFriendRequest(FUUID userId)
		{
			return new Service.Async<System.Nullable<FFriendRequestStatus>>(_client,
				"SocialService",
				"sendFriendRequest",
				new object[]{userId});
		}

		public Service.Async<object> UnblockUser(FUUID userId)
		{
			return new Service.Async<object>(_client,
				"SocialService",
				"unblockUser",
				new object[]{userId});
		}


	}
}
