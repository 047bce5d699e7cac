/*
 * Carries winner and publication data as an item update. After the base fields come five lists and
 * one int, in ordinal name order. The read and write sides list the same six fields in the same
 * sequence.
 */
using DALRITRO.Serializer;
using System;
using System.Collections.Generic;
namespace Gen {
[System.Serializable]
public class FTowerWinnersUpdate : FBaseItemUpdate {
  public System.Collections.Generic.List<FUUID> winners;
  public System.Collections.Generic.List<FUUID> winnersThumbnails;
  public System.Collections.Generic.List<FPublication> firstPublications;
  public System.Collections.Generic.List<FUUID> allPublications;
  public System.Collections.Generic.List<int> allLikes;
  public int loadNewPublicationsFrom;
  public FTowerWinnersUpdate() {
  }
  /// <summary>
  /// Order is allLikes, allPublications, firstPublications, loadNewPublicationsFrom, winners,
  /// winnersThumbnails; loadNewPublicationsFrom is the only plain int and sits between the lists.
  /// </summary>
  public override void ReadExternal(FInputStream stream) {
    base.ReadExternal(stream);
    // allLikes is a list of int read through the same static list call as the object lists, with
    // the same true flag as its write.
    allLikes = stream.ReadStaticList<int>(true);
    allPublications = stream.ReadStaticList<FUUID>(true);
    firstPublications = stream.ReadStaticList<FPublication>(true);
    loadNewPublicationsFrom = stream.ReadInt32();
    winners = stream.ReadStaticList<FUUID>(true);
    winnersThumbnails = stream.ReadStaticList<FUUID>(true);
  }
  public override void WriteExternal(FOutputStream stream) {
    base.WriteExternal(stream);
    stream.WriteStaticCollection(allLikes, true);
    stream.WriteStaticCollection(allPublications, true);
    stream.WriteStaticCollection(firstPublications, true);
    stream.WriteInt32(loadNewPublicationsFrom);
    stream.WriteStaticCollection(winners, true);
    stream.WriteStaticCollection(winnersThumbnails, true);
  }
}
}
