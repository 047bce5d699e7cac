/*
 * One tower entry for a selfie invite: an FUUID id, name, challenge text and seconds left. Fields
 * travel in alphabetical order with the id on the static FUUID path, and both methods must keep
 * that order.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FSelfieInviteTowerItem : DALRITRO.Serializer.FObject
	{

		public FUUID id;
		public string name;
		public string challenge;
		public int secondsLeft;

		public FSelfieInviteTowerItem ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			challenge = stream.ReadUtfString ();
			id = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			name = stream.ReadUtfString ();
			secondsLeft = stream.ReadInt32 ();
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteUtfString (challenge);
			stream.WriteStaticObject (id);
			stream.WriteUtfString (name);
			stream.WriteInt32 (secondsLeft);
		}
	}

}
