using DALRITRO.Serializer;
using System;
namespace Gen {
/// <summary>
/// Tells the client that the current user is banned; a full ban locks the whole app.
/// </summary>
[System.Serializable]
public class FBanUpdate : FBaseItemUpdate {
  public bool fullBan;
  public FBanUpdate() {
  }
  public override void ReadExternal(FInputStream stream) {
    base.ReadExternal(stream);
    fullBan = stream.ReadBoolean();
  }
  public override void WriteExternal(FOutputStream stream) {
    base.WriteExternal(stream);
    stream.WriteBoolean(fullBan);
  }
}
}
