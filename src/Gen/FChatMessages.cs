/*
 * Declares chat record types that the serializer can create by type. Two are FObject classes whose
 * ReadExternal and WriteExternal consume and emit no bytes. The other four derive from
 * FBaseItemUpdate. An FChatMessage or FChatRoomView therefore occupies only its type id or
 * presence byte on the wire.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
/// <summary>
/// Chat records. The client reads no field of them, so they carry none.
/// </summary>
[System.Serializable]
public class FChatCreateUpdate : FBaseItemUpdate {
  public FChatCreateUpdate() {
  }
}
[System.Serializable]
public class FChatMessage : FObject {
  public FChatMessage() {
  }
  public void ReadExternal(FInputStream stream) {
  }
  public void WriteExternal(FOutputStream stream) {
  }
}
[System.Serializable]
public class FChatMessagesUpdate : FBaseItemUpdate {
  public FChatMessagesUpdate() {
  }
}
[System.Serializable]
public class FChatRoomView : FObject {
  public FChatRoomView() {
  }
  public void ReadExternal(FInputStream stream) {
  }
  public void WriteExternal(FOutputStream stream) {
  }
}
[System.Serializable]
public class FChatRoomsViewUpdate : FBaseItemUpdate {
  public FChatRoomsViewUpdate() {
  }
}
[System.Serializable]
public class FChatViewUpdate : FBaseItemUpdate {
  public FChatViewUpdate() {
  }
}
}
