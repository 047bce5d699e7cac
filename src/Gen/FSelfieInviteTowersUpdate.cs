/*
 * Extends the base update with a list of FSelfieInviteTowerItem entries; the base fields go first
 * and the list follows, in both ReadExternal and WriteExternal.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FSelfieInviteTowersUpdate : FBaseItemUpdate
	{

		public List<FSelfieInviteTowerItem> towers;

		public FSelfieInviteTowersUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			towers = stream.ReadStaticList<FSelfieInviteTowerItem> (true);
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteStaticCollection (towers, true);
		}
	}

}
