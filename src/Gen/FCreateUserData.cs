/*
 * Holds the registration payload for a new user: names, gender, birthday, avatar image ids and
 * details about the device and platform. ReadExternal and WriteExternal move the fields in ordinal
 * name order, not in declaration order. The avatar ids, iOS identifiers, language, phone model and
 * platform version use the dynamic-object path with casts, the names use UTF string calls and the
 * rest are typed primitive reads.
 */
namespace Gen {

    // Data for registration of the new user
    [System.Serializable]
    public class FCreateUserData : DALRITRO.Serializer.FObject {
        public System.String firstName;
        public System.String lastName;
        public FUserGender userGender;
        public System.Int32 birthdayYmd;
        public FUUID avatarFullImageId;
        public FUUID avatarThumbnailId;
        public System.Boolean isIos;
        public System.Int32 screenWidth;
        public System.Int32 screenHeight;
        public System.Single screenDpi;
        public System.String phoneModel;
        public System.String platformVersion;
        public System.String language;
        public System.String iosIfa;
        public System.String iosIfv;
        public FCreateUserData() {

        }

        /// <summary>
        /// Reads 15 fields in ordinal name order. iosIfa and iosIfv come before isIos because 'o'
        /// sorts before 's'. The avatar ids come back as objects cast to FUUID, and userGender is
        /// decoded by ReadEnum with its enum type given.
        /// </summary>
        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.avatarFullImageId = (FUUID) stream.ReadDynamicObject();
            this.avatarThumbnailId = (FUUID) stream.ReadDynamicObject();
            this.birthdayYmd = stream.ReadInt32();
            this.firstName = stream.ReadUtfString();
            this.iosIfa = (System.String) stream.ReadDynamicObject();
            this.iosIfv = (System.String) stream.ReadDynamicObject();
            this.isIos = stream.ReadBoolean();
            this.language = (System.String) stream.ReadDynamicObject();
            this.lastName = stream.ReadUtfString();
            this.phoneModel = (System.String) stream.ReadDynamicObject();
            this.platformVersion = (System.String) stream.ReadDynamicObject();
            this.screenDpi = stream.ReadFloat();
            // Height comes before width on the wire, the reverse of the declaration order. Both
            // are Int32, so swapping only one side would not fail but would transpose the screen
            // dimensions.
            this.screenHeight = stream.ReadInt32();
            this.screenWidth = stream.ReadInt32();
            this.userGender = (FUserGender) stream.ReadEnum(typeof(FUserGender));
        } //ReadExternal

        /// <summary>
        /// Writes the same 15 fields in the same order and with the same kind of call that
        /// ReadExternal uses to read them.
        /// </summary>
        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteDynamicObject(this.avatarFullImageId);
            stream.WriteDynamicObject(this.avatarThumbnailId);
            stream.WriteInt32(this.birthdayYmd);
            stream.WriteUtfString(this.firstName);
            stream.WriteDynamicObject(this.iosIfa);
            stream.WriteDynamicObject(this.iosIfv);
            stream.WriteBoolean(this.isIos);
            stream.WriteDynamicObject(this.language);
            stream.WriteUtfString(this.lastName);
            stream.WriteDynamicObject(this.phoneModel);
            stream.WriteDynamicObject(this.platformVersion);
            stream.WriteFloat(this.screenDpi);
            stream.WriteInt32(this.screenHeight);
            stream.WriteInt32(this.screenWidth);
            stream.WriteEnum(this.userGender);
        } //WriteExternal

    } //FCreateUserData

}
