/*
 * Extends the base update with a tower auction's state: owner, time until start and lifetime as
 * 64-bit values, minimum bet and step, the current bet and its bidder, the current user's gold,
 * and nearby tower and auction flags with a distance in meters. Both methods handle these fields
 * in alphabetical order after the base fields.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FTowerAuctionUpdate : FBaseItemUpdate
	{

		public FUUID ownerId;
		public long auctionStartTimeLeft;
		public long auctionTtl;
		public FGold minPossibleBet;
		public FGold betStep;
		public FUUID currentBetOwnerUserId;
		public FUUID currentBetOwnerUserThumbnail;
		public FGold currentBet;
		public string currentBetOwnerUserName;
		public FGold currentUserGold;
		public bool hasTowerNear;
		public bool hasAuctionNear;
		public int nearPrivateTowerMeters;

		public FTowerAuctionUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			auctionStartTimeLeft = stream.ReadInt64 ();
			auctionTtl = stream.ReadInt64 ();
			// Every FGold here goes through the static path with its type named, while the bidder
			// and owner values are read dynamically and cast; FPrivateTowerUpdate reads its FGold
			// fields dynamically, so the two layouts differ.
			betStep = ((FGold)stream.ReadStaticObject (typeof(FGold)));
			currentBet = ((FGold)stream.ReadStaticObject (typeof(FGold)));
			currentBetOwnerUserId = ((FUUID)stream.ReadDynamicObject ());
			currentBetOwnerUserName = ((string)stream.ReadDynamicObject ());
			currentBetOwnerUserThumbnail = ((FUUID)stream.ReadDynamicObject ());
			currentUserGold = ((FGold)stream.ReadStaticObject (typeof(FGold)));
			// hasAuctionNear comes before hasTowerNear on the stream though declared after it;
			// swapping these two reads would still run but exchange the flags.
			hasAuctionNear = stream.ReadBoolean ();
			hasTowerNear = stream.ReadBoolean ();
			minPossibleBet = ((FGold)stream.ReadStaticObject (typeof(FGold)));
			nearPrivateTowerMeters = stream.ReadInt32 ();
			ownerId = ((FUUID)stream.ReadDynamicObject ());
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteInt64 (auctionStartTimeLeft);
			stream.WriteInt64 (auctionTtl);
			stream.WriteStaticObject (betStep);
			stream.WriteStaticObject (currentBet);
			stream.WriteDynamicObject (currentBetOwnerUserId);
			stream.WriteDynamicObject (currentBetOwnerUserName);
			stream.WriteDynamicObject (currentBetOwnerUserThumbnail);
			stream.WriteStaticObject (currentUserGold);
			stream.WriteBoolean (hasAuctionNear);
			stream.WriteBoolean (hasTowerNear);
			stream.WriteStaticObject (minPossibleBet);
			stream.WriteInt32 (nearPrivateTowerMeters);
			stream.WriteDynamicObject (ownerId);
		}
	}

}
