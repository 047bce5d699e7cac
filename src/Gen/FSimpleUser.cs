/*
 * A small user record of id, user name and thumbnail id. Both ids take the static FUUID path
 * before the name, so ReadExternal reads id, userThumbnail and username in the order WriteExternal
 * wrote them.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FSimpleUser : DALRITRO.Serializer.FObject
	{

		public FUUID id;
		public string username;
		public FUUID userThumbnail;

		public FSimpleUser ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			id = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			userThumbnail = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			username = stream.ReadUtfString ();
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteStaticObject (id);
			stream.WriteStaticObject (userThumbnail);
			stream.WriteUtfString (username);
		}
	}

}
