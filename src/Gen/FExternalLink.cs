/*
 * Describes an external link: url, title, description, domain, an image id and an Int64 timestamp.
 * The fields are read and written in ordinal name order: description, domain, imageId, timestamp,
 * title, url.
 */
namespace Gen {

    // External link
    [System.Serializable]
    public class FExternalLink : DALRITRO.Serializer.FObject {
        public System.String url;
        public System.String title;
        public System.String description;
        public System.String domain;
        public FUUID imageId;
        public System.Int64 timestamp;
        public FExternalLink() {

        }

        /// <summary>
        /// Only url uses the UTF string call. description, domain, title and imageId come through
        /// the dynamic path and are cast back, so moving a field from one kind of call to the other
        /// has to be done in both methods.
        /// </summary>
        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.description = (System.String) stream.ReadDynamicObject();
            this.domain = (System.String) stream.ReadDynamicObject();
            this.imageId = (FUUID) stream.ReadDynamicObject();
            this.timestamp = stream.ReadInt64();
            this.title = (System.String) stream.ReadDynamicObject();
            this.url = stream.ReadUtfString();
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteDynamicObject(this.description);
            stream.WriteDynamicObject(this.domain);
            stream.WriteDynamicObject(this.imageId);
            stream.WriteInt64(this.timestamp);
            stream.WriteDynamicObject(this.title);
            stream.WriteUtfString(this.url);
        } //WriteExternal

    } //FExternalLink

}
