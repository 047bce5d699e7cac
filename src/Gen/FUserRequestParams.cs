/*
 * Parameters for a user request: the target user and a fromMap flag.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FUserRequestParams : FObject {
  public FUUID userId;
  public bool fromMap;
  public FUserRequestParams() {
  }
  /// <summary>
  /// fromMap precedes userId in both directions, following ordinal name order.
  /// </summary>
  public void ReadExternal(FInputStream stream) {
    fromMap = stream.ReadBoolean();
    userId = (FUUID) stream.ReadStaticObject(typeof(FUUID));
  }
  public void WriteExternal(FOutputStream stream) {
    stream.WriteBoolean(fromMap);
    stream.WriteStaticObject(userId);
  }
}
}
