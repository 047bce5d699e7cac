/*
 * Carries a list of rating rows inside an item update. The base class fields come first in the
 * stream, then the list.
 */
using DALRITRO.Serializer;
using System;
using System.Collections.Generic;
namespace Gen {
[System.Serializable]
public class FTowerRatingUpdate : FBaseItemUpdate {
  public System.Collections.Generic.List<FTowerRatingItem> ratingItems;
  public FTowerRatingUpdate() {
  }
  public override void ReadExternal(FInputStream stream) {
    base.ReadExternal(stream);
    // The list read passes true, matching the flag given to WriteStaticCollection below.
    ratingItems = stream.ReadStaticList<FTowerRatingItem>(true);
  }
  public override void WriteExternal(FOutputStream stream) {
    base.WriteExternal(stream);
    stream.WriteStaticCollection(ratingItems, true);
  }
}
}
