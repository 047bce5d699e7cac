/*
 * Five visibility settings, each an FVisibilitySetting enum, serialized in ordinal name order and
 * not in the order they are declared.
 */
namespace Gen {

    // type of privacy identification for security
    [System.Serializable]
    public class FPrivacySettings : DALRITRO.Serializer.FObject {
        // Shows your friends to
        public FVisibilitySetting friendsVisibilitySetting;
        // Shows your profile to
        public FVisibilitySetting profileVisibilitySetting;
        // Accept friend requests from
        public FVisibilitySetting friendRequestVisibilitySetting;
        // Show your comments to
        public FVisibilitySetting commentVisibilitySetting;
        // Show your publications to
        public FVisibilitySetting publicationsVisibilitySetting;
        public FPrivacySettings() {

        }

        /// <summary>
        /// The order is comment, friendRequest, friends, profile, publications.
        /// friendRequestVisibilitySetting comes before friendsVisibilitySetting because 'R' sorts
        /// before 's'. All five share a type, so a mismatch with WriteExternal would reassign
        /// settings rather than fail.
        /// </summary>
        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.commentVisibilitySetting = (FVisibilitySetting) stream.ReadEnum(typeof(FVisibilitySetting));
            this.friendRequestVisibilitySetting = (FVisibilitySetting) stream.ReadEnum(typeof(FVisibilitySetting));
            this.friendsVisibilitySetting = (FVisibilitySetting) stream.ReadEnum(typeof(FVisibilitySetting));
            this.profileVisibilitySetting = (FVisibilitySetting) stream.ReadEnum(typeof(FVisibilitySetting));
            this.publicationsVisibilitySetting = (FVisibilitySetting) stream.ReadEnum(typeof(FVisibilitySetting));
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteEnum(this.commentVisibilitySetting);
            stream.WriteEnum(this.friendRequestVisibilitySetting);
            stream.WriteEnum(this.friendsVisibilitySetting);
            stream.WriteEnum(this.profileVisibilitySetting);
            stream.WriteEnum(this.publicationsVisibilitySetting);
        } //WriteExternal

    } //FPrivacySettings

}
