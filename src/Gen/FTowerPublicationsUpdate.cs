/*
 * Extends the base update with a tower's publications: a list of full FPublication entries, a list
 * of ids for the rest, one selected publication and its place, serialized in alphabetical order
 * after the base fields.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FTowerPublicationsUpdate : FBaseItemUpdate
	{

		public FPublication selectedPublication;
		public int selectedPublicationPlace;
		public List<FPublication> firstPublications;
		public List<FUUID> otherPublicationIds;

		public FTowerPublicationsUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			firstPublications = stream.ReadStaticList<FPublication> (true);
			otherPublicationIds = stream.ReadStaticList<FUUID> (true);
			selectedPublication = ((FPublication)stream.ReadDynamicObject ());
			// selectedPublicationPlace is a plain integer sent on its own; nothing here checks it
			// against either list's length.
			selectedPublicationPlace = stream.ReadInt32 ();
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteStaticCollection (firstPublications, true);
			stream.WriteStaticCollection (otherPublicationIds, true);
			stream.WriteDynamicObject (selectedPublication);
			stream.WriteInt32 (selectedPublicationPlace);
		}
	}

}
