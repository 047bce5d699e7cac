/*
 * Describes one publication: author, optional invited user, kind flags (system, private tower,
 * repost, chronicle, story, challenge), viewer-specific state such as liked, sharedByMe and
 * canDelete, counters, text, image, background, a repost block, attached comments and external
 * links. It does not extend FBaseItemUpdate and is nested inside update messages such as the
 * publication screen, publication list and tower publication updates. Every field is serialized on
 * each call whatever the flags hold.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FPublication : DALRITRO.Serializer.FObject
	{

		public FUUID publicationId;
		public FUUID authorId;
		public string authorName;
		public FUUID authorThumbnail;
		public FUUID invitedUserId;
		public string invitedUsername;
		public FUUID invitedUserThumbnail;
		public bool isSystem;
		public bool isPrivateTower;
		public bool isRePost;
		public bool isChronicle;
		public bool isStory;
		public bool canDelete;
		public bool currentUserIsOwner;
		public FUUID rePostPublicationId;
		public FUUID rePostAuthorId;
		public FUUID rePostAuthorThumbnail;
		public string rePostAuthorName;
		public string rePostText;
		public string text;
		public FUUID imageId;
		public long postTtl;
		public int likesCount;
		public int commentsCount;
		public int sharedCount;
		public bool sharedByMe;
		public bool liked;
		public bool isChallenge;
		public bool reported;
		public bool banned;
		public bool anonymously;
		public string background;
		public string rePostBackground;
		public FUUID challengeTowerId;
		public List<FSimpleComment> comments;
		public List<FExternalLink> externalLinks;
		public string challengeTitle;

		public FPublication ()
		{
		}

		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			// The order is alphabetical by field name and interleaves booleans, integers, lists
			// and objects; WriteExternal must match it call for call, so a new field goes in at
			// the same alphabetical spot in both methods.
			anonymously = stream.ReadBoolean ();
			authorId = ((FUUID)stream.ReadDynamicObject ());
			authorName = ((string)stream.ReadDynamicObject ());
			authorThumbnail = ((FUUID)stream.ReadDynamicObject ());
			background = ((string)stream.ReadDynamicObject ());
			banned = stream.ReadBoolean ();
			canDelete = stream.ReadBoolean ();
			challengeTitle = ((string)stream.ReadDynamicObject ());
			challengeTowerId = ((FUUID)stream.ReadDynamicObject ());
			// comments and commentsCount are separate values on the stream; commentsCount is not
			// computed from the list here, so it can exceed the number of comments carried.
			comments = stream.ReadDynamicList<FSimpleComment> (true);
			commentsCount = stream.ReadInt32 ();
			currentUserIsOwner = stream.ReadBoolean ();
			externalLinks = stream.ReadDynamicList<FExternalLink> (true);
			imageId = ((FUUID)stream.ReadDynamicObject ());
			invitedUserId = ((FUUID)stream.ReadDynamicObject ());
			invitedUserThumbnail = ((FUUID)stream.ReadDynamicObject ());
			invitedUsername = ((string)stream.ReadDynamicObject ());
			isChallenge = stream.ReadBoolean ();
			isChronicle = stream.ReadBoolean ();
			isPrivateTower = stream.ReadBoolean ();
			isRePost = stream.ReadBoolean ();
			isStory = stream.ReadBoolean ();
			isSystem = stream.ReadBoolean ();
			liked = stream.ReadBoolean ();
			likesCount = stream.ReadInt32 ();
			postTtl = stream.ReadInt64 ();
			// publicationId is the only value in this class read through the static FUUID path;
			// every string and every other FUUID is read with ReadDynamicObject and cast, so a
			// wrong type at any of those positions throws InvalidCastException.
			publicationId = ((FUUID)stream.ReadStaticObject (typeof(FUUID)));
			// The repost fields are read every time, whatever isRePost holds, because
			// WriteExternal writes them unconditionally too.
			rePostAuthorId = ((FUUID)stream.ReadDynamicObject ());
			rePostAuthorName = ((string)stream.ReadDynamicObject ());
			rePostAuthorThumbnail = ((FUUID)stream.ReadDynamicObject ());
			rePostBackground = ((string)stream.ReadDynamicObject ());
			rePostPublicationId = ((FUUID)stream.ReadDynamicObject ());
			rePostText = ((string)stream.ReadDynamicObject ());
			reported = stream.ReadBoolean ();
			sharedByMe = stream.ReadBoolean ();
			sharedCount = stream.ReadInt32 ();
			text = ((string)stream.ReadDynamicObject ());
		}

		/// <summary>
		/// Mirrors ReadExternal exactly: same field order and the same static or dynamic choice per
		/// field, with publicationId the only static object write.
		/// </summary>
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			stream.WriteBoolean (anonymously);
			stream.WriteDynamicObject (authorId);
			stream.WriteDynamicObject (authorName);
			stream.WriteDynamicObject (authorThumbnail);
			stream.WriteDynamicObject (background);
			stream.WriteBoolean (banned);
			stream.WriteBoolean (canDelete);
			stream.WriteDynamicObject (challengeTitle);
			stream.WriteDynamicObject (challengeTowerId);
			stream.WriteDynamicCollection (comments, true);
			stream.WriteInt32 (commentsCount);
			stream.WriteBoolean (currentUserIsOwner);
			stream.WriteDynamicCollection (externalLinks, true);
			stream.WriteDynamicObject (imageId);
			stream.WriteDynamicObject (invitedUserId);
			stream.WriteDynamicObject (invitedUserThumbnail);
			stream.WriteDynamicObject (invitedUsername);
			stream.WriteBoolean (isChallenge);
			stream.WriteBoolean (isChronicle);
			stream.WriteBoolean (isPrivateTower);
			stream.WriteBoolean (isRePost);
			stream.WriteBoolean (isStory);
			stream.WriteBoolean (isSystem);
			stream.WriteBoolean (liked);
			stream.WriteInt32 (likesCount);
			stream.WriteInt64 (postTtl);
			stream.WriteStaticObject (publicationId);
			stream.WriteDynamicObject (rePostAuthorId);
			stream.WriteDynamicObject (rePostAuthorName);
			stream.WriteDynamicObject (rePostAuthorThumbnail);
			stream.WriteDynamicObject (rePostBackground);
			stream.WriteDynamicObject (rePostPublicationId);
			stream.WriteDynamicObject (rePostText);
			stream.WriteBoolean (reported);
			stream.WriteBoolean (sharedByMe);
			stream.WriteInt32 (sharedCount);
			stream.WriteDynamicObject (text);
		}
	}

}
