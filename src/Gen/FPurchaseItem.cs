/*
 * Pairs a product id with a gold amount held as a 64-bit integer and a price kept as text; both
 * methods handle gold, price and productId in that order.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FPurchaseItem : DALRITRO.Serializer.FObject
	{

		public string productId;
		public long gold;
		public string price;

		public FPurchaseItem ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			gold = stream.ReadInt64 ();
			price = stream.ReadUtfString ();
			productId = stream.ReadUtfString ();
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteInt64 (gold);
			stream.WriteUtfString (price);
			stream.WriteUtfString (productId);
		}
	}

}
