/*
 * An item update carrying one boolean after the base class fields.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FUpdateBoolean : FBaseItemUpdate {
  public bool value;
  public FUpdateBoolean() {
  }
  /// <summary>
  /// The base part must be read first, because WriteExternal writes it before the value.
  /// </summary>
  public override void ReadExternal(FInputStream stream) {
    base.ReadExternal(stream);
    value = stream.ReadBoolean();
  }
  public override void WriteExternal(FOutputStream stream) {
    base.WriteExternal(stream);
    stream.WriteBoolean(value);
  }
}
}
