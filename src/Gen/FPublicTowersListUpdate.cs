/*
 * Wraps a list of FPublicTowersListItem rows in an update message; the base fields go out first
 * and the list follows, in both ReadExternal and WriteExternal.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FPublicTowersListUpdate : FBaseItemUpdate
	{

		public List<FPublicTowersListItem> towers;

		public FPublicTowersListUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			towers = stream.ReadStaticList<FPublicTowersListItem> (true);
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteStaticCollection (towers, true);
		}
	}

}
