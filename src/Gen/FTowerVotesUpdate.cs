/*
 * Carries the current challenge state and its vote entries as an item update. The base class
 * writes first, then these four fields in ordinal name order.
 */
using DALRITRO.Serializer;
using System;
using System.Collections.Generic;
namespace Gen {
[System.Serializable]
public class FTowerVotesUpdate : FBaseItemUpdate {
  public int secondsToNextChallenge;
  public int secondsToFinish;
  public string challengeTitle;
  public System.Collections.Generic.List<FTowerVoteItem> voteItems;
  public FTowerVotesUpdate() {
  }
  public override void ReadExternal(FInputStream stream) {
    base.ReadExternal(stream);
    // challengeTitle uses the dynamic object read and a cast, not ReadUtfString as other strings
    // here do, and the write side uses WriteDynamicObject to match.
    challengeTitle = (string) stream.ReadDynamicObject();
    secondsToFinish = stream.ReadInt32();
    secondsToNextChallenge = stream.ReadInt32();
    // Vote entries are read with the true flag, matching the write.
    voteItems = stream.ReadStaticList<FTowerVoteItem>(true);
  }
  public override void WriteExternal(FOutputStream stream) {
    base.WriteExternal(stream);
    stream.WriteDynamicObject(challengeTitle);
    stream.WriteInt32(secondsToFinish);
    stream.WriteInt32(secondsToNextChallenge);
    stream.WriteStaticCollection(voteItems, true);
  }
}
}
