/*
 * One row of a private-tower list: tower and owner ids, owner name, title, auction state and
 * countdown, and a per-viewer favourite flag. It does not extend FBaseItemUpdate, so its methods
 * touch only its own fields, in alphabetical order.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FPrivateTowersListItem : DALRITRO.Serializer.FObject
	{

		public FUUID towerId;
		public FUUID ownerId;
		public FUUID ownerThumbnail;
		public string ownerDisplayName;
		public string towerTitle;
		public bool isAuction;
		public int auctionFinishInSeconds;
		public bool isFavoriteForCurrentUser;

		public FPrivateTowersListItem ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			auctionFinishInSeconds = stream.ReadInt32 ();
			isAuction = stream.ReadBoolean ();
			isFavoriteForCurrentUser = stream.ReadBoolean ();
			ownerDisplayName = ((string)stream.ReadDynamicObject ());
			ownerId = ((FUUID)stream.ReadDynamicObject ());
			ownerThumbnail = ((FUUID)stream.ReadDynamicObject ());
			// towerId takes the static path, with FUUID named by the caller, while the owner ids
			// are read dynamically and cast; a change here needs the matching change in
			// WriteExternal.
			towerId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			towerTitle = stream.ReadUtfString ();
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteInt32 (auctionFinishInSeconds);
			stream.WriteBoolean (isAuction);
			stream.WriteBoolean (isFavoriteForCurrentUser);
			stream.WriteDynamicObject (ownerDisplayName);
			stream.WriteDynamicObject (ownerId);
			stream.WriteDynamicObject (ownerThumbnail);
			stream.WriteStaticObject (towerId);
			stream.WriteUtfString (towerTitle);
		}
	}

}
