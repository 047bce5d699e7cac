/*
 * Extends FBaseItemUpdate's wire form with a private tower's owner, follower count, prices, next
 * payment, block flag and skin. Both methods call the base class first and then handle the fields
 * in alphabetical order of name, not declaration order. The two methods must keep the same order
 * and the same kind of call for each field, or every later field is decoded from the wrong bytes.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FPrivateTowerUpdate : FBaseItemUpdate
	{

		public FUUID ownerId;
		public FUUID ownerThumbnailId;
		public string ownerName;
		public int amountOfFollowers;
		public FGold fastSellPrice;
		public FGold nextPaymentGold;
		public long nextPaymentTimestamp;
		public bool blocked;
		public int skin;

		public FPrivateTowerUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			amountOfFollowers = stream.ReadInt32 ();
			blocked = stream.ReadBoolean ();
			// ReadDynamicObject returns an object that is cast here, so a different type at this
			// position throws InvalidCastException, while a null passes the cast.
			fastSellPrice = ((FGold)stream.ReadDynamicObject ());
			nextPaymentGold = ((FGold)stream.ReadDynamicObject ());
			nextPaymentTimestamp = stream.ReadInt64 ();
			ownerId = ((FUUID)stream.ReadDynamicObject ());
			ownerName = ((string)stream.ReadDynamicObject ());
			ownerThumbnailId = ((FUUID)stream.ReadDynamicObject ());
			skin = stream.ReadInt32 ();
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteInt32 (amountOfFollowers);
			stream.WriteBoolean (blocked);
			stream.WriteDynamicObject (fastSellPrice);
			stream.WriteDynamicObject (nextPaymentGold);
			stream.WriteInt64 (nextPaymentTimestamp);
			stream.WriteDynamicObject (ownerId);
			stream.WriteDynamicObject (ownerName);
			stream.WriteDynamicObject (ownerThumbnailId);
			stream.WriteInt32 (skin);
		}
	}

}
