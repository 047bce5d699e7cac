/*
 * Extends the base update with a tower id, challenge text, seconds left and lists of user ids and
 * user names. Both methods follow challenge, secondsLeft, towerId, userIds, userNames, after the
 * base fields.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FSendSelfieInviteMessageViewUpdate : FBaseItemUpdate
	{

		public List<FUUID> userIds;
		public List<string> userNames;
		public FUUID towerId;
		public string challenge;
		public int secondsLeft;

		public FSendSelfieInviteMessageViewUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			challenge = stream.ReadUtfString ();
			secondsLeft = stream.ReadInt32 ();
			towerId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			// userIds and userNames travel as two separate lists; nothing here checks that their
			// lengths match or pairs their entries.
			userIds = stream.ReadStaticList<FUUID> (true);
			userNames = stream.ReadStaticList<string> (true);
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteUtfString (challenge);
			stream.WriteInt32 (secondsLeft);
			stream.WriteStaticObject (towerId);
			stream.WriteStaticCollection (userIds, true);
			stream.WriteStaticCollection (userNames, true);
		}
	}

}
