/*
 * One subscriber row: user id, thumbnail id, user name, common friend count and a new flag.
 * Alphabetical order places the name between the two FUUID values, and ReadExternal must keep that
 * interleaving to decode the thumbnail correctly.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FSubscriberView : DALRITRO.Serializer.FObject
	{

		public FUUID userId;
		public FUUID userThumbnail;
		public string userName;
		public int commonFriends;
		public bool isNew;

		public FSubscriberView ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			commonFriends = stream.ReadInt32 ();
			isNew = stream.ReadBoolean ();
			userId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			userName = stream.ReadUtfString ();
			userThumbnail = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteInt32 (commonFriends);
			stream.WriteBoolean (isNew);
			stream.WriteStaticObject (userId);
			stream.WriteUtfString (userName);
			stream.WriteStaticObject (userThumbnail);
		}
	}

}
