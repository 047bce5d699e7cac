/*
 * One row of a public-tower list: tower id and title, challenge title and state, a countdown to
 * the next workflow step, users in the challenge with their thumbnails, and a favourite flag.
 * Fields are serialized in alphabetical order, which puts the two user lists last.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FPublicTowersListItem : DALRITRO.Serializer.FObject
	{

		public FUUID towerId;
		public string towerTitle;
		public string challengeTitle;
		public bool inChallenge;
		public int secondsTillNextWorkflowStep;
		public List<FUUID> usersInChallenge;
		public List<FUUID> usersInChallengeThumbnail;
		public int amountOfUsersInChallenge;
		public bool isFavoriteForCurrentUser;

		public FPublicTowersListItem ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			// amountOfUsersInChallenge travels as its own integer; nothing in this class derives
			// it from the length of usersInChallenge, so the two values can differ.
			amountOfUsersInChallenge = stream.ReadInt32 ();
			challengeTitle = stream.ReadUtfString ();
			inChallenge = stream.ReadBoolean ();
			isFavoriteForCurrentUser = stream.ReadBoolean ();
			secondsTillNextWorkflowStep = stream.ReadInt32 ();
			towerId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			towerTitle = stream.ReadUtfString ();
			usersInChallenge = stream.ReadDynamicList<FUUID> (true);
			usersInChallengeThumbnail = stream.ReadDynamicList<FUUID> (true);
		}

		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteInt32 (amountOfUsersInChallenge);
			stream.WriteUtfString (challengeTitle);
			stream.WriteBoolean (inChallenge);
			stream.WriteBoolean (isFavoriteForCurrentUser);
			stream.WriteInt32 (secondsTillNextWorkflowStep);
			stream.WriteStaticObject (towerId);
			stream.WriteUtfString (towerTitle);
			stream.WriteDynamicCollection (usersInChallenge, true);
			stream.WriteDynamicCollection (usersInChallengeThumbnail, true);
		}
	}

}
