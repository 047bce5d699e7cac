/*
 * An item update listing users by id, thumbnail id and name, as three separate lists written after
 * the base part.
 */
namespace Gen {

    // invite friends list
    [System.Serializable]
    public class FInviteForSelfieFriendsUpdate : FBaseItemUpdate {
        public System.Collections.Generic.List<FUUID> userIds;
        public System.Collections.Generic.List<FUUID> userIdsThumbnail;
        public System.Collections.Generic.List<System.String> userNames;
        public FInviteForSelfieFriendsUpdate() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            // The lists are read in the order WriteExternal writes them. Each is independent, and
            // their lengths are not compared.
            this.userIds = stream.ReadStaticList<FUUID>(true);
            this.userIdsThumbnail = stream.ReadStaticList<FUUID>(true);
            this.userNames = stream.ReadStaticList<System.String>(true);
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteStaticCollection(this.userIds, true);
            stream.WriteStaticCollection(this.userIdsThumbnail, true);
            stream.WriteStaticCollection(this.userNames, true);
        } //WriteExternal

    } //FInviteForSelfieFriendsUpdate

}
