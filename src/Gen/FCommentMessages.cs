using DALRITRO.Serializer;
using System;
namespace Gen {
/// <summary>
/// Comment records. The client reads no field of them, so they carry none.
/// </summary>
[System.Serializable]
public class FComment : FObject {
  public FComment() {
  }
  public void ReadExternal(FInputStream stream) {
  }
  public void WriteExternal(FOutputStream stream) {
  }
}
[System.Serializable]
public class FCommentsUpdate : FBaseItemUpdate {
  public FCommentsUpdate() {
  }
}
}
