/*
 * Carries one FPublication for a publication screen, with the current user's thumbnail id and a
 * comment permission flag, after the base update fields. The flag and the thumbnail come before
 * the publication, which is read dynamically and cast to FPublication.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FPublicationScreenUpdate : FBaseItemUpdate
	{

		public FPublication publication;
		public FUUID currentUserThumbId;
		public bool canComment;

		public FPublicationScreenUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			canComment = stream.ReadBoolean ();
			currentUserThumbId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			publication = ((FPublication)stream.ReadDynamicObject ());
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteBoolean (canComment);
			stream.WriteStaticObject (currentUserThumbId);
			stream.WriteDynamicObject (publication);
		}
	}

}
