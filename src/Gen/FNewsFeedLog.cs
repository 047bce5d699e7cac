/*
 * Statistics about a news feed, sent as an elapsed Int64, an iOS flag and a page count. They are
 * read and written in ordinal name order.
 */
namespace Gen {

    // log stats
    [System.Serializable]
    public class FNewsFeedLog : DALRITRO.Serializer.FObject {
        public System.Int64 elapsed;
        public System.Boolean isIos;
        public System.Int32 pagesCount;
        public FNewsFeedLog() {

        }

        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.elapsed = stream.ReadInt64();
            this.isIos = stream.ReadBoolean();
            this.pagesCount = stream.ReadInt32();
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteInt64(this.elapsed);
            stream.WriteBoolean(this.isIos);
            stream.WriteInt32(this.pagesCount);
        } //WriteExternal

    } //FNewsFeedLog

}
