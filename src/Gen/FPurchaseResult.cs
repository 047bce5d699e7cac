/*
 * Records a purchase's transaction id, currency, quantity and single-precision revenue figures.
 * Alphabetical order places netRevenue before quantity and revenue, so mixing up a ReadFloat and a
 * ReadInt32 would shift every later field.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FPurchaseResult : DALRITRO.Serializer.FObject
	{

		public string transactionId;
		public string currency;
		public int quantity;
		public float revenue;
		public float netRevenue;

		public FPurchaseResult ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			currency = stream.ReadUtfString ();
			netRevenue = stream.ReadFloat ();
			quantity = stream.ReadInt32 ();
			revenue = stream.ReadFloat ();
			transactionId = stream.ReadUtfString ();
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteUtfString (currency);
			stream.WriteFloat (netRevenue);
			stream.WriteInt32 (quantity);
			stream.WriteFloat (revenue);
			stream.WriteUtfString (transactionId);
		}
	}

}
