/*
 * Wraps a list of FPrivateTowersListItem rows in an update message; the base class's fields go on
 * the stream first and the list follows, so the read side calls the base read before the list.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FPrivateTowersListUpdate : FBaseItemUpdate
	{

		public List<FPrivateTowersListItem> towers;

		public FPrivateTowersListUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			towers = stream.ReadStaticList<FPrivateTowersListItem> (true);
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteStaticCollection (towers, true);
		}
	}

}
