/*
 * Builds a Service.Async for each chat operation from the one shared client, the service name
 * "ChatService", the camelCase method name and an argument array in parameter order. Reads come
 * back typed as FUpdate, while changes such as adding users, renaming or sending come back typed
 * as bool. No state is kept here besides the client, so the methods are independent of one
 * another.
 */
namespace Gen {
	public class ChatService
	{
		/// <summary>
		/// Assigned only in the constructor and readonly after that; every request below is built
		/// with this same client.
		/// </summary>
		private readonly DALRITRO.Client.UserClient _client;

		public ChatService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		/// <summary>
		/// The whole FUUIDList travels as a single element of the argument array, so the array has
		/// two entries, not one per user.
		/// </summary>
		public Service.Async<bool> AddUsersToChat(FUUID chatId, FUUIDList users)
		{
			return new Service.Async<bool>(_client,
				"ChatService",
				"addUsersToChat",
				new object[]{chatId, users});
		}

		public Service.Async<FUpdate> CreateChat(FUUIDList users)
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"createChat",
				new object[]{users});
		}

		public Service.Async<FUpdate> GetChatViewById(FUUID chatId)
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"getChatViewById",
				new object[]{chatId});
		}

		public Service.Async<FUpdate> GetChatViewOnlyById(FUUID chatId)
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"getChatViewOnlyById",
				new object[]{chatId});
		}

		public Service.Async<FUpdate> GetGroupChatAdminViewChat(FUUID chatId)
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"getGroupChatAdminViewChat",
				new object[]{chatId});
		}

		public Service.Async<FUpdate> GetInfoForAddUsersToChat(FUUID chatId)
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"getInfoForAddUsersToChat",
				new object[]{chatId});
		}

		public Service.Async<FUpdate> GetInfoForCreateChat()
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"getInfoForCreateChat",
				new object[]{});
		}

		/// <summary>
		/// The array keeps the parameter order, chatId then fromMessageId, so the starting message
		/// id is always the second entry.
		/// </summary>
		public Service.Async<FUpdate> GetMessagesHistory(FUUID chatId, FUUID fromMessageId)
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"getMessagesHistory",
				new object[]{chatId, fromMessageId});
		}

		/// <summary>
		/// Same argument shape as GetMessagesHistory; the two differ only in the method name
		/// string.
		/// </summary>
		public Service.Async<FUpdate> GetNewMessages(FUUID chatId, FUUID fromMessageId)
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"getNewMessages",
				new object[]{chatId, fromMessageId});
		}

		public Service.Async<FUpdate> GetPrivateChatViewByUser(FUUID userId)
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"getPrivateChatViewByUser",
				new object[]{userId});
		}

		public Service.Async<FUpdate> GetUserChatRooms()
		{
			return new Service.Async<FUpdate>(_client,
				"ChatService",
				"getUserChatRooms",
				new object[]{});
		}

		public Service.Async<bool> RemoveUserFromChat(FUUID chatId, FUUID userToRemove)
		{
			return new Service.Async<bool>(_client,
				"ChatService",
				"removeUserFromChat",
				new object[]{chatId, userToRemove});
		}

		public Service.Async<bool> RenameChat(FUUID chatId, string newName)
		{
			return new Service.Async<bool>(_client,
				"ChatService",
				"renameChat",
				new object[]{chatId, newName});
		}

		public Service.Async<bool> SendImage(FUUID chatId, FUUID imageId)
		{
			return new Service.Async<bool>(_client,
				"ChatService",
				"sendImage",
				new object[]{chatId, imageId});
		}

		public Service.Async<bool> SendMessage(FUUID chatId, string message)
		{
			return new Service.Async<bool>(_client,
				"ChatService",
				"sendMessage",
				new object[]{chatId, message});
		}


	}
}
