/*
 * Holds one tower rating row and its binary form: ReadExternal and WriteExternal handle the same
 * five fields in the same sequence.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FTowerRatingItem : FObject {
  public FUUID id;
  public FUUID thumbnailId;
  public string displayName;
  public int victoryPoints;
  public double lastUpdatedTime;
  public FTowerRatingItem() {
  }
  /// <summary>
  /// Fields are read in ordinal name order, not declaration order, and WriteExternal emits that
  /// exact sequence; changing either side alone misaligns every later field.
  /// </summary>
  public void ReadExternal(FInputStream stream) {
    displayName = stream.ReadUtfString();
    id = (FUUID) stream.ReadStaticObject(typeof(FUUID));
    lastUpdatedTime = stream.ReadDouble();
    thumbnailId = (FUUID) stream.ReadStaticObject(typeof(FUUID));
    victoryPoints = stream.ReadInt32();
  }
  public void WriteExternal(FOutputStream stream) {
    stream.WriteUtfString(displayName);
    stream.WriteStaticObject(id);
    stream.WriteDouble(lastUpdatedTime);
    stream.WriteStaticObject(thumbnailId);
    stream.WriteInt32(victoryPoints);
  }
}
}
