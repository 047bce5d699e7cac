/*
 * Holds one user's public profile and the current viewer's relationship flags, with their binary
 * form. ReadExternal and WriteExternal move all fifteen fields in the same ordinal name order, not
 * the declaration order. The two identifiers use the explicit-type object calls, and username
 * comes last.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FUser : FObject {
  public FUUID userId;
  public FUUID userThumbnail;
  public string username;
  public int friendsCount;
  public int rating;
  public int towersCount;
  public long onlineTtl;
  public bool friend;
  public bool friendRequestSent;
  public bool friendRequestReceive;
  public bool follower;
  public bool following;
  public bool reject;
  public bool blocked;
  public bool currentUserCanUnblock;
  public FUser() {
  }
  /// <summary>
  /// Eight booleans, three int32 values and one int64 are interleaved by name order, so inserting a
  /// new field means placing it at its sorted position on both sides.
  /// </summary>
  public void ReadExternal(FInputStream stream) {
    blocked = stream.ReadBoolean();
    currentUserCanUnblock = stream.ReadBoolean();
    follower = stream.ReadBoolean();
    following = stream.ReadBoolean();
    friend = stream.ReadBoolean();
    friendRequestReceive = stream.ReadBoolean();
    friendRequestSent = stream.ReadBoolean();
    friendsCount = stream.ReadInt32();
    // onlineTtl is the only 64-bit field; reading it with a 32-bit call would shift every field
    // after it.
    onlineTtl = stream.ReadInt64();
    rating = stream.ReadInt32();
    reject = stream.ReadBoolean();
    towersCount = stream.ReadInt32();
    userId = (FUUID) stream.ReadStaticObject(typeof(FUUID));
    userThumbnail = (FUUID) stream.ReadStaticObject(typeof(FUUID));
    username = stream.ReadUtfString();
  }
  public void WriteExternal(FOutputStream stream) {
    stream.WriteBoolean(blocked);
    stream.WriteBoolean(currentUserCanUnblock);
    stream.WriteBoolean(follower);
    stream.WriteBoolean(following);
    stream.WriteBoolean(friend);
    stream.WriteBoolean(friendRequestReceive);
    stream.WriteBoolean(friendRequestSent);
    stream.WriteInt32(friendsCount);
    stream.WriteInt64(onlineTtl);
    stream.WriteInt32(rating);
    stream.WriteBoolean(reject);
    stream.WriteInt32(towersCount);
    stream.WriteStaticObject(userId);
    stream.WriteStaticObject(userThumbnail);
    stream.WriteUtfString(username);
  }
}
}
