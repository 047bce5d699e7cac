/*
 * Holds a store product's id, receipt text, currency, and localized price both as a display string
 * and as a double. All five are written and read in alphabetical order, so a new field must go
 * into both methods at the same position.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FProduct : DALRITRO.Serializer.FObject
	{

		public string productId;
		public string receiptStr;
		public string localizedPriceStr;
		public string currency;
		public double localizedPrice;

		public FProduct ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			currency = stream.ReadUtfString ();
			localizedPrice = stream.ReadDouble ();
			localizedPriceStr = stream.ReadUtfString ();
			productId = stream.ReadUtfString ();
			receiptStr = stream.ReadUtfString ();
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteUtfString (currency);
			stream.WriteDouble (localizedPrice);
			stream.WriteUtfString (localizedPriceStr);
			stream.WriteUtfString (productId);
			stream.WriteUtfString (receiptStr);
		}
	}

}
