/*
 * An item update carrying one identifier after the base class fields.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FUpdateFUUID : FBaseItemUpdate {
  public FUUID fuuid;
  public FUpdateFUUID() {
  }
  public override void ReadExternal(FInputStream stream) {
    base.ReadExternal(stream);
    // The identifier is read with its type given explicitly, matching WriteStaticObject on the
    // write side.
    fuuid = (FUUID) stream.ReadStaticObject(typeof(FUUID));
  }
  public override void WriteExternal(FOutputStream stream) {
    base.WriteExternal(stream);
    stream.WriteStaticObject(fuuid);
  }
}
}
