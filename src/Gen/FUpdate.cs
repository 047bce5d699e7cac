/*
 * Is the envelope returned by several service calls: a list of item updates of mixed subtypes.
 */
using DALRITRO.Serializer;
using System;
using System.Collections.Generic;
namespace Gen {
[System.Serializable]
public class FUpdate : FObject {
  public System.Collections.Generic.List<FBaseItemUpdate> items;
  public FUpdate() {
  }
  public void ReadExternal(FInputStream stream) {
    // This list uses the false flag on both read and write, unlike the other lists here, which
    // pass true.
    items = stream.ReadStaticList<FBaseItemUpdate>(false);
  }
  public void WriteExternal(FOutputStream stream) {
    stream.WriteStaticCollection(items, false);
  }
}
}
