/*
 * Adds a profile's age, about text, full avatar id and rating to the base update. The about text
 * comes through ReadDynamicObject cast to string, while the avatar id uses the static FUUID path;
 * both methods use matching calls in one order.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FProfileAboutUpdate : FBaseItemUpdate
	{

		public int age;
		public string about;
		public FUUID fullAvatarId;
		public int rating;

		public FProfileAboutUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			about = ((string)stream.ReadDynamicObject ());
			age = stream.ReadInt32 ();
			fullAvatarId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			rating = stream.ReadInt32 ();
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteDynamicObject (about);
			stream.WriteInt32 (age);
			stream.WriteStaticObject (fullAvatarId);
			stream.WriteInt32 (rating);
		}
	}

}
