/*
 * Device details sent on login: an iOS flag, screen size and density, phone model and platform
 * version. The fields are serialized in ordinal name order.
 */
namespace Gen {

    // Data for login the new user
    [System.Serializable]
    public class FLoginUserData : DALRITRO.Serializer.FObject {
        public System.Boolean isIos;
        public System.Int32 screenWidth;
        public System.Int32 screenHeight;
        public System.Single screenDpi;
        public System.String phoneModel;
        public System.String platformVersion;
        public FLoginUserData() {

        }

        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.isIos = stream.ReadBoolean();
            // phoneModel and platformVersion use the dynamic path with a string cast, while the
            // screen values are typed reads. Height is read before width, the reverse of the
            // declaration order.
            this.phoneModel = (System.String) stream.ReadDynamicObject();
            this.platformVersion = (System.String) stream.ReadDynamicObject();
            this.screenDpi = stream.ReadFloat();
            this.screenHeight = stream.ReadInt32();
            this.screenWidth = stream.ReadInt32();
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteBoolean(this.isIos);
            stream.WriteDynamicObject(this.phoneModel);
            stream.WriteDynamicObject(this.platformVersion);
            stream.WriteFloat(this.screenDpi);
            stream.WriteInt32(this.screenHeight);
            stream.WriteInt32(this.screenWidth);
        } //WriteExternal

    } //FLoginUserData

}
