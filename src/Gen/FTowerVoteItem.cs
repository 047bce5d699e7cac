/*
 * Holds one vote entry and its binary form, written and read in identical field order.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FTowerVoteItem : FObject {
  public FUUID voteId;
  public string title;
  public int likes;
  public bool hasCurrentUserVote;
  public FTowerVoteItem() {
  }
  /// <summary>
  /// Sequence is hasCurrentUserVote, likes, title, voteId, which is the ordinal order of the names
  /// rather than the declaration order.
  /// </summary>
  public void ReadExternal(FInputStream stream) {
    hasCurrentUserVote = stream.ReadBoolean();
    likes = stream.ReadInt32();
    title = stream.ReadUtfString();
    voteId = (FUUID) stream.ReadStaticObject(typeof(FUUID));
  }
  public void WriteExternal(FOutputStream stream) {
    stream.WriteBoolean(hasCurrentUserVote);
    stream.WriteInt32(likes);
    stream.WriteUtfString(title);
    stream.WriteStaticObject(voteId);
  }
}
}
