/*
 * Holds one comment's author name, text and anonymity flag. The flag is serialized first, then the
 * text, then the username, and ReadExternal mirrors that sequence exactly.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FSimpleComment : DALRITRO.Serializer.FObject
	{

		public string username;
		public string text;
		public bool anonymously;

		public FSimpleComment ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			anonymously = stream.ReadBoolean ();
			text = stream.ReadUtfString ();
			username = stream.ReadUtfString ();
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteBoolean (anonymously);
			stream.WriteUtfString (text);
			stream.WriteUtfString (username);
		}
	}

}
