using DALRITRO.Serializer;
using System;
namespace Gen {
/// <summary>
/// Base of the item updates that FUpdate.items carries. It has no fields of its own, so the base
/// part that each subclass reads and writes first is empty.
/// </summary>
[System.Serializable]
public class FBaseItemUpdate : FObject {
  public FBaseItemUpdate() {
  }
  public virtual void ReadExternal(FInputStream stream) {
  }
  public virtual void WriteExternal(FOutputStream stream) {
  }
}
}
