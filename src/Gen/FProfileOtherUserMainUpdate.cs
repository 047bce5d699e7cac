/*
 * Extends the base update with what one user sees on another's profile: rating, block state,
 * unblock and comment permissions, favourite flag and full avatar id, serialized after the base
 * fields in alphabetical order.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FProfileOtherUserMainUpdate : FBaseItemUpdate
	{

		public int rating;
		public bool blocked;
		public bool currentUserCanUnblock;
		public bool canComment;
		public bool inFavorites;
		public FUUID fullAvatarId;

		public FProfileOtherUserMainUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			blocked = stream.ReadBoolean ();
			canComment = stream.ReadBoolean ();
			currentUserCanUnblock = stream.ReadBoolean ();
			// The avatar id sits between currentUserCanUnblock and inFavorites only because of
			// alphabetical order; moving it in one method alone shifts every later read.
			fullAvatarId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			inFavorites = stream.ReadBoolean ();
			rating = stream.ReadInt32 ();
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteBoolean (blocked);
			stream.WriteBoolean (canComment);
			stream.WriteBoolean (currentUserCanUnblock);
			stream.WriteStaticObject (fullAvatarId);
			stream.WriteBoolean (inFavorites);
			stream.WriteInt32 (rating);
		}
	}

}
