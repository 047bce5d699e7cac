/*
 * Holds three vote option texts and a finish time stored as a 64-bit integer. The time is
 * serialized first, then the options in numeric order, and both methods keep that sequence
 * identical.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FQuizToSave : DALRITRO.Serializer.FObject
	{

		public string voteOption1;
		public string voteOption2;
		public string voteOption3;
		public long finishTime;

		public FQuizToSave ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			finishTime = stream.ReadInt64 ();
			voteOption1 = stream.ReadUtfString ();
			voteOption2 = stream.ReadUtfString ();
			voteOption3 = stream.ReadUtfString ();
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteInt64 (finishTime);
			stream.WriteUtfString (voteOption1);
			stream.WriteUtfString (voteOption2);
			stream.WriteUtfString (voteOption3);
		}
	}

}
