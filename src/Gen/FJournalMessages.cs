/*
 * FJournalUpdate carries a static list of FJournalItem entries after its base part. Each entry
 * holds ids, text, an image URN, three Int64 values, a type enum, a skin number, a read flag and
 * an FGold, 13 fields serialized in ordinal name order. Most of the ids, the URN and the gold
 * travel on the dynamic-object path, while text uses the UTF string call.
 */
namespace Gen {

    // Journal item with required fields
    [System.Serializable]
    public class FJournalItem : DALRITRO.Serializer.FObject {
        public FUUID objectId;
        public System.Collections.Generic.List<FUUID> avatarImageIds;
        public System.String text;
        public System.String imageUrn;
        public System.Int64 ttl;
        public System.Int64 time;
        public FJournalEntryType type;
        public FUUID towerId;
        public System.Int32 skin;
        public FUUID userId;
        public System.Boolean read;
        public FGold gold;
        public System.Int64 banTtl;
        public FJournalItem() {

        }

        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            // avatarImageIds is the only list in these messages read with ReadDynamicList and
            // written with WriteDynamicCollection, not the static pair used elsewhere. The two
            // calls must change together.
            this.avatarImageIds = stream.ReadDynamicList<FUUID>(true);
            this.banTtl = stream.ReadInt64();
            // gold arrives as a dynamic object cast to FGold, whereas FGoldUpdate and
            // FMoveTowerUpdate read their FGold through the static path.
            this.gold = (FGold) stream.ReadDynamicObject();
            this.imageUrn = (System.String) stream.ReadDynamicObject();
            this.objectId = (FUUID) stream.ReadDynamicObject();
            this.read = stream.ReadBoolean();
            this.skin = stream.ReadInt32();
            this.text = stream.ReadUtfString();
            this.time = stream.ReadInt64();
            this.towerId = (FUUID) stream.ReadDynamicObject();
            this.ttl = stream.ReadInt64();
            // The entry type is decoded by ReadEnum with FJournalEntryType given and written back
            // by WriteEnum.
            this.type = (FJournalEntryType) stream.ReadEnum(typeof(FJournalEntryType));
            this.userId = (FUUID) stream.ReadDynamicObject();
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteDynamicCollection(this.avatarImageIds, true);
            stream.WriteInt64(this.banTtl);
            stream.WriteDynamicObject(this.gold);
            stream.WriteDynamicObject(this.imageUrn);
            stream.WriteDynamicObject(this.objectId);
            stream.WriteBoolean(this.read);
            stream.WriteInt32(this.skin);
            stream.WriteUtfString(this.text);
            stream.WriteInt64(this.time);
            stream.WriteDynamicObject(this.towerId);
            stream.WriteInt64(this.ttl);
            stream.WriteEnum(this.type);
            stream.WriteDynamicObject(this.userId);
        } //WriteExternal

    } //FJournalItem

    [System.Serializable]
    public class FJournalUpdate : FBaseItemUpdate {
        public System.Collections.Generic.List<FJournalItem> items;
        public FJournalUpdate() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            // The items form a static list read with the true flag, matching the
            // WriteStaticCollection call in WriteExternal.
            this.items = stream.ReadStaticList<FJournalItem>(true);
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteStaticCollection(this.items, true);
        } //WriteExternal

    } //FJournalUpdate

}
