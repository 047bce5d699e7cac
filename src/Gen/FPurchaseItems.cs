/*
 * Wraps a list of FPurchaseItem entries as a standalone serializable object whose whole stream
 * form is that one list, written and read with matching static-collection calls.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FPurchaseItems : DALRITRO.Serializer.FObject
	{

		public List<FPurchaseItem> purchaseItems;

		public FPurchaseItems ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			purchaseItems = stream.ReadStaticList<FPurchaseItem> (true);
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteStaticCollection (purchaseItems, true);
		}
	}

}
