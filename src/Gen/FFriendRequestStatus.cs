/*
 * Outcome of a friend request; SUCCESS is 0, the default value.
 */
using DALRITRO.Serializer;

using UnityEngine;

namespace Gen
{
	public enum FFriendRequestStatus
	{
		SUCCESS,
		AUTHENTICATION_ERROR,
		PRIVACY_ERROR,
		MAX_FRIENDS_AND_FOLLOWERS_LIMIT_REACHED,
		FRIEND_REQUEST_CANCELLED
	}
}
