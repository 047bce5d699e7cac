/*
 * Describes one tower as an item update: base fields first, then id, the two flags and the name.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FTowerUpdate : FBaseItemUpdate {
  public FUUID id;
  public string name;
  public bool isPrivate;
  public bool isFavorite;
  public FTowerUpdate() {
  }
  /// <summary>
  /// Order after the base is id, isFavorite, isPrivate, name, which is ordinal name order; the two
  /// booleans must not be swapped or each would take the other's value.
  /// </summary>
  public override void ReadExternal(FInputStream stream) {
    base.ReadExternal(stream);
    id = (FUUID) stream.ReadStaticObject(typeof(FUUID));
    isFavorite = stream.ReadBoolean();
    isPrivate = stream.ReadBoolean();
    name = stream.ReadUtfString();
  }
  public override void WriteExternal(FOutputStream stream) {
    base.WriteExternal(stream);
    stream.WriteStaticObject(id);
    stream.WriteBoolean(isFavorite);
    stream.WriteBoolean(isPrivate);
    stream.WriteUtfString(name);
  }
}
}
