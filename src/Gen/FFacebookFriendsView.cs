/*
 * Two nested messages. FFacebookFriends serializes a list of FFriendView entries and then an
 * embedded FFacebookLoginStatus as a static object. FFacebookLoginStatus serializes an
 * FFacebookStatus enum followed by an Int64 timestamp.
 */
namespace Gen {

    // Facebook friend information
    [System.Serializable]
    public class FFacebookFriends : DALRITRO.Serializer.FObject {
        public FFacebookLoginStatus facebookLoginStatus;
        // User facebook friends
        public System.Collections.Generic.List<FFriendView> facebookFriends;
        public FFacebookFriends() {

        }

        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            // The friend list is read before the status because 'F' sorts before 'L' in ordinal
            // order. Each element is an FFriendView, and the true flag matches the writer's.
            this.facebookFriends = stream.ReadStaticList<FFriendView>(true);
            // Reads the status as a static object with its type given, paired with
            // WriteStaticObject in WriteExternal.
            this.facebookLoginStatus = (FFacebookLoginStatus) stream.ReadStaticObject(typeof(FFacebookLoginStatus));
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteStaticCollection(this.facebookFriends, true);
            stream.WriteStaticObject(this.facebookLoginStatus);
        } //WriteExternal

    } //FFacebookFriends

    [System.Serializable]
    public class FFacebookLoginStatus : DALRITRO.Serializer.FObject {
        // User's facebook status
        public FFacebookStatus facebookStatus;
        public System.Int64 statusUpdateTimestamp;
        public FFacebookLoginStatus() {

        }

        /// <summary>
        /// The enum comes first and the timestamp second, the same order WriteExternal writes them
        /// in.
        /// </summary>
        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.facebookStatus = (FFacebookStatus) stream.ReadEnum(typeof(FFacebookStatus));
            this.statusUpdateTimestamp = stream.ReadInt64();
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteEnum(this.facebookStatus);
            stream.WriteInt64(this.statusUpdateTimestamp);
        } //WriteExternal

    } //FFacebookLoginStatus

}
