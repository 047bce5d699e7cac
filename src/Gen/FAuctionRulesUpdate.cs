using DALRITRO.Serializer;
using System;
namespace Gen {
/// <summary>
/// Auction rules of a private tower. The client reads no field of it, so it carries none.
/// </summary>
[System.Serializable]
public class FAuctionRulesUpdate : FBaseItemUpdate {
  public FAuctionRulesUpdate() {
  }
}
}
