/*
 * One friend entry: user and thumbnail ids, a name, a common-friends count and six relationship
 * flags. It is the element type of the friend list in FFacebookFriends, and its fields are
 * serialized in ordinal name order.
 */
namespace Gen {

    // Friend information
    [System.Serializable]
    public class FFriendView : DALRITRO.Serializer.FObject {
        public FUUID userId;
        public FUUID userThumbnail;
        public System.String userName;
        public System.Int32 commonFriends;
        public System.Boolean userBlocked;
        public System.Boolean friend;
        public System.Boolean friendRequestSent;
        public System.Boolean friendRequestReceive;
        public System.Boolean isCommonFriend;
        public System.Boolean inFavorites;
        public FFriendView() {

        }

        /// <summary>
        /// The count comes first, then six booleans back to back. Because they share a type, a
        /// reorder on one side would not break the stream but would silently swap flags such as
        /// friendRequestReceive and friendRequestSent; 'R' sorts before 'S', so Receive is read
        /// first.
        /// </summary>
        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.commonFriends = stream.ReadInt32();
            this.friend = stream.ReadBoolean();
            this.friendRequestReceive = stream.ReadBoolean();
            this.friendRequestSent = stream.ReadBoolean();
            this.inFavorites = stream.ReadBoolean();
            this.isCommonFriend = stream.ReadBoolean();
            this.userBlocked = stream.ReadBoolean();
            // userId and userThumbnail are static FUUID reads, with userName between them because
            // of ordinal order.
            this.userId = (FUUID) stream.ReadStaticObject(typeof(FUUID));
            this.userName = stream.ReadUtfString();
            this.userThumbnail = (FUUID) stream.ReadStaticObject(typeof(FUUID));
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteInt32(this.commonFriends);
            stream.WriteBoolean(this.friend);
            stream.WriteBoolean(this.friendRequestReceive);
            stream.WriteBoolean(this.friendRequestSent);
            stream.WriteBoolean(this.inFavorites);
            stream.WriteBoolean(this.isCommonFriend);
            stream.WriteBoolean(this.userBlocked);
            stream.WriteStaticObject(this.userId);
            stream.WriteUtfString(this.userName);
            stream.WriteStaticObject(this.userThumbnail);
        } //WriteExternal

    } //FFriendView

}
