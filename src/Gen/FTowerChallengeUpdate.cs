/*
 * Extends the base update with a tower challenge's state: the current user's upload and
 * deleted-image flags, an invited selfie user, a challenge flag, a task title and the time to the
 * next workflow step.
 */
using System;

namespace Gen
{
	[Serializable]
	public class FTowerChallengeUpdate : FBaseItemUpdate
	{

		public bool currentUserCanUploadImage;
		public bool currentUserHasDeletedImage;
		public string taskTitle;
		public long ttlNextWorkflowStep;
		public bool isChallenge;
		public FSimpleUser invitedSelfieUser;

		public FTowerChallengeUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			currentUserCanUploadImage = stream.ReadBoolean ();
			currentUserHasDeletedImage = stream.ReadBoolean ();
			// The invited user is read with ReadDynamicObject and cast to FSimpleUser, so a
			// different type at this position throws InvalidCastException, while a null passes
			// through.
			invitedSelfieUser = ((FSimpleUser)stream.ReadDynamicObject ());
			isChallenge = stream.ReadBoolean ();
			taskTitle = stream.ReadUtfString ();
			ttlNextWorkflowStep = stream.ReadInt64 ();
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteBoolean (currentUserCanUploadImage);
			stream.WriteBoolean (currentUserHasDeletedImage);
			stream.WriteDynamicObject (invitedSelfieUser);
			stream.WriteBoolean (isChallenge);
			stream.WriteUtfString (taskTitle);
			stream.WriteInt64 (ttlNextWorkflowStep);
		}
	}

}
