/*
 * Delivers a batch of FPublication entries and a hasNext flag after the base update fields; the
 * flag precedes the list on the stream, in line with alphabetical field order.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FPublicationsUpdate : FBaseItemUpdate
	{

		public List<FPublication> publications;
		public bool hasNext;

		public FPublicationsUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			hasNext = stream.ReadBoolean ();
			publications = stream.ReadStaticList<FPublication> (true);
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteBoolean (hasNext);
			stream.WriteStaticCollection (publications, true);
		}
	}

}
