/*
 * Carries a user's friend lists and related counts as an item update. After the base fields come
 * the flag, the count and three lists of FFriendView.
 */
using DALRITRO.Serializer;
using System;
using System.Collections.Generic;
namespace Gen {
[System.Serializable]
public class FUserFriendsUpdate : FBaseItemUpdate {
  public System.Collections.Generic.List<FFriendView> friends;
  public System.Collections.Generic.List<FFriendView> friendsRequestSent;
  public System.Collections.Generic.List<FFriendView> friendsRequestReceive;
  public bool canAddFriend;
  public int commonFriendsCount;
  public FUserFriendsUpdate() {
  }
  /// <summary>
  /// The lists follow ordinal name order: friends, then friendsRequestReceive, then
  /// friendsRequestSent, which differs from their declaration order; each uses the true flag, as on
  /// write.
  /// </summary>
  public override void ReadExternal(FInputStream stream) {
    base.ReadExternal(stream);
    canAddFriend = stream.ReadBoolean();
    commonFriendsCount = stream.ReadInt32();
    friends = stream.ReadStaticList<FFriendView>(true);
    friendsRequestReceive = stream.ReadStaticList<FFriendView>(true);
    friendsRequestSent = stream.ReadStaticList<FFriendView>(true);
  }
  public override void WriteExternal(FOutputStream stream) {
    base.WriteExternal(stream);
    stream.WriteBoolean(canAddFriend);
    stream.WriteInt32(commonFriendsCount);
    stream.WriteStaticCollection(friends, true);
    stream.WriteStaticCollection(friendsRequestReceive, true);
    stream.WriteStaticCollection(friendsRequestSent, true);
  }
}
}
