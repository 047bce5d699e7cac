using DALRITRO.Serializer;
using System;
namespace Gen {
/// <summary>
/// Translation records. The client reads no field of them, so they carry none.
/// </summary>
[System.Serializable]
public class FClientLocaleInfo : FObject {
  public FClientLocaleInfo() {
  }
  public void ReadExternal(FInputStream stream) {
  }
  public void WriteExternal(FOutputStream stream) {
  }
}
[System.Serializable]
public class FClientTranslation : FObject {
  public FClientTranslation() {
  }
  public void ReadExternal(FInputStream stream) {
  }
  public void WriteExternal(FOutputStream stream) {
  }
}
}
