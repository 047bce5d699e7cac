/*
 * Carries minimum and maximum lengths for first and last names as four integers, in the order max
 * first, max last, min first, min last. Since all four share one type, swapping two calls would
 * exchange values silently rather than fail.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FRegistrationConfig : DALRITRO.Serializer.FObject
	{

		public int minFirstNameLength;
		public int maxFirstNameLength;
		public int minLastNameLength;
		public int maxLastNameLength;

		public FRegistrationConfig ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			maxFirstNameLength = stream.ReadInt32 ();
			maxLastNameLength = stream.ReadInt32 ();
			minFirstNameLength = stream.ReadInt32 ();
			minLastNameLength = stream.ReadInt32 ();
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteInt32 (maxFirstNameLength);
			stream.WriteInt32 (maxLastNameLength);
			stream.WriteInt32 (minFirstNameLength);
			stream.WriteInt32 (minLastNameLength);
		}
	}

}
