/*
 * Extends the base update with a list of FTowerVoteItem entries and a lifetime in seconds. Both
 * come after the base fields, ttlSeconds before the list, the same order ReadExternal expects.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FPrivateTowerVotesUpdate : FBaseItemUpdate
	{

		public List<FTowerVoteItem> voteItems;
		public int ttlSeconds;

		public FPrivateTowerVotesUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			ttlSeconds = stream.ReadInt32 ();
			voteItems = stream.ReadStaticList<FTowerVoteItem> (true);
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteInt32 (ttlSeconds);
			stream.WriteStaticCollection (voteItems, true);
		}
	}

}
