/*
 * FGold wraps a gold amount as a single Int64. FGoldUpdate carries the current user's FGold as an
 * item update, writing the base part first and then the FGold as a static object.
 */
namespace Gen {

    [System.Serializable]
    public class FGold : DALRITRO.Serializer.FObject {
        /// <summary>
        /// The only field, read and written as an Int64. FGold is also embedded in FJournalItem and
        /// FMoveTowerUpdate.
        /// </summary>
        public System.Int64 gold;
        public FGold() {

        }

        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.gold = stream.ReadInt64();
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteInt64(this.gold);
        } //WriteExternal

    } //FGold

    [System.Serializable]
    public class FGoldUpdate : FBaseItemUpdate {
        public FGold currentUserGold;
        public FGoldUpdate() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            this.currentUserGold = (FGold) stream.ReadStaticObject(typeof(FGold));
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteStaticObject(this.currentUserGold);
        } //WriteExternal

    } //FGoldUpdate

}
