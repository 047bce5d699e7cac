/*
 * Wraps a list of identifiers so it can be passed as one argument, as SelfieInviteService does for
 * its user lists.
 */
using DALRITRO.Serializer;
using System;
using System.Collections.Generic;
namespace Gen {
[System.Serializable]
public class FUUIDList : FObject {
  public System.Collections.Generic.List<FUUID> uuids;
  public FUUIDList() {
  }
  public void ReadExternal(FInputStream stream) {
    // The true flag here matches the one given to WriteStaticCollection.
    uuids = stream.ReadStaticList<FUUID>(true);
  }
  public void WriteExternal(FOutputStream stream) {
    stream.WriteStaticCollection(uuids, true);
  }
}
}
