/*
 * Describes a selfie challenge: tower id, invited user id, temporary image id, language and hash.
 * Only towerId uses the static FUUID path; the other two ids are read dynamically and cast, and
 * both methods follow hash, invitedUserId, language, tempImageId, towerId.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FSelfieChallenge : DALRITRO.Serializer.FObject
	{

		public FUUID towerId;
		public FUUID invitedUserId;
		public FUUID tempImageId;
		public string language;
		public string hash;

		public FSelfieChallenge ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			hash = stream.ReadUtfString ();
			invitedUserId = ((FUUID)stream.ReadDynamicObject ());
			language = stream.ReadUtfString ();
			tempImageId = ((FUUID)stream.ReadDynamicObject ());
			towerId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteUtfString (hash);
			stream.WriteDynamicObject (invitedUserId);
			stream.WriteUtfString (language);
			stream.WriteDynamicObject (tempImageId);
			stream.WriteStaticObject (towerId);
		}
	}

}
