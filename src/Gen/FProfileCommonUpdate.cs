/*
 * Extends the base update with a user name, online state, current-user flag and thumbnail id. The
 * two booleans come first, then the thumbnail through the static FUUID path, then the name as a
 * UTF string; WriteExternal emits the sequence ReadExternal consumes.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FProfileCommonUpdate : FBaseItemUpdate
	{

		public string userName;
		public bool isOnline;
		public bool isCurrentUser;
		public FUUID thumbnailId;

		public FProfileCommonUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			isCurrentUser = stream.ReadBoolean ();
			isOnline = stream.ReadBoolean ();
			thumbnailId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			userName = stream.ReadUtfString ();
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteBoolean (isCurrentUser);
			stream.WriteBoolean (isOnline);
			stream.WriteStaticObject (thumbnailId);
			stream.WriteUtfString (userName);
		}
	}

}
