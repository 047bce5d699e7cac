/*
 * Sends an update to a user's relationship flags and friend count as an item update: base fields
 * first, then five booleans and one int.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FUserFriendsInformationUpdate : FBaseItemUpdate {
  public bool friend;
  public bool friendRequestSent;
  public bool friendRequestReceive;
  public bool follower;
  public bool following;
  public int friendsCount;
  public FUserFriendsInformationUpdate() {
  }
  /// <summary>
  /// The five booleans are read in ordinal name order (follower, following, friend,
  /// friendRequestReceive, friendRequestSent); because all share one type, a reordering on either
  /// side would not fail but would silently swap values.
  /// </summary>
  public override void ReadExternal(FInputStream stream) {
    base.ReadExternal(stream);
    follower = stream.ReadBoolean();
    following = stream.ReadBoolean();
    friend = stream.ReadBoolean();
    friendRequestReceive = stream.ReadBoolean();
    friendRequestSent = stream.ReadBoolean();
    friendsCount = stream.ReadInt32();
  }
  public override void WriteExternal(FOutputStream stream) {
    base.WriteExternal(stream);
    stream.WriteBoolean(follower);
    stream.WriteBoolean(following);
    stream.WriteBoolean(friend);
    stream.WriteBoolean(friendRequestReceive);
    stream.WriteBoolean(friendRequestSent);
    stream.WriteInt32(friendsCount);
  }
}
}
