/*
 * An item update for the admin view of a group chat: admin id, chat name and five lists of user
 * ids, thumbnails and names. After the base part the fields go out in ordinal name order: adminId,
 * chatName, userIds, userIdsForPhoto, userIdsForPhotoThumbnail, userIdsThumbnail, userNames.
 */
namespace Gen {

    // Admin group chat view
    [System.Serializable]
    public class FGroupChatAdminViewUpdate : FBaseItemUpdate {
        // admin
        public FUUID adminId;
        // chat name
        public System.String chatName;
        // list of users
        public System.Collections.Generic.List<FUUID> userIds;
        public System.Collections.Generic.List<FUUID> userIdsThumbnail;
        public System.Collections.Generic.List<System.String> userNames;
        // list of users for photos
        public System.Collections.Generic.List<FUUID> userIdsForPhoto;
        public System.Collections.Generic.List<FUUID> userIdsForPhotoThumbnail;
        public FGroupChatAdminViewUpdate() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            this.adminId = (FUUID) stream.ReadStaticObject(typeof(FUUID));
            this.chatName = stream.ReadUtfString();
            // Each list is read on its own as a static list with the same true flag the writer
            // uses. Nothing here checks that their lengths match each other.
            this.userIds = stream.ReadStaticList<FUUID>(true);
            this.userIdsForPhoto = stream.ReadStaticList<FUUID>(true);
            this.userIdsForPhotoThumbnail = stream.ReadStaticList<FUUID>(true);
            // userIdsThumbnail is read after both ForPhoto lists because 'F' sorts before 'T' in
            // ordinal order.
            this.userIdsThumbnail = stream.ReadStaticList<FUUID>(true);
            this.userNames = stream.ReadStaticList<System.String>(true);
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteStaticObject(this.adminId);
            stream.WriteUtfString(this.chatName);
            stream.WriteStaticCollection(this.userIds, true);
            stream.WriteStaticCollection(this.userIdsForPhoto, true);
            stream.WriteStaticCollection(this.userIdsForPhotoThumbnail, true);
            stream.WriteStaticCollection(this.userIdsThumbnail, true);
            stream.WriteStaticCollection(this.userNames, true);
        } //WriteExternal

    } //FGroupChatAdminViewUpdate

}
