/*
 * FMapFeatures carries a list of towers and a list of users. FMapTower and FMapUser each describe
 * one point by coordinates, FMapVisibilitySettings holds a visibility flag with two timestamps,
 * and FMoveTowerUpdate carries initial coordinates, a move price and a next move time. Every class
 * writes latitude before longitude, the reverse of its declarations, because fields go out in
 * ordinal name order. FMapTower derives from FBaseItemUpdate, so each tower in the features list
 * carries a base part ahead of its own fields, while FMapUser does not.
 */
namespace Gen {

    [System.Serializable]
    public class FMapFeatures : FBaseItemUpdate {
        public System.Collections.Generic.List<FMapTower> towers;
        public System.Collections.Generic.List<FMapUser> users;
        public FMapFeatures() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            // Towers are read before users, and each list uses the same true flag its writer
            // passes.
            this.towers = stream.ReadStaticList<FMapTower>(true);
            this.users = stream.ReadStaticList<FMapUser>(true);
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteStaticCollection(this.towers, true);
            stream.WriteStaticCollection(this.users, true);
        } //WriteExternal

    } //FMapFeatures

    /// <summary>
    /// Unlike FMapUser, this element derives from FBaseItemUpdate, so its serialized form starts
    /// with the base part and its ReadExternal and WriteExternal are overrides.
    /// </summary>
    [System.Serializable]
    public class FMapTower : FBaseItemUpdate {
        public FUUID id;
        public System.Double longitude;
        public System.Double latitude;
        public System.Boolean isPrivate;
        public System.Int32 skin;
        public FMapTower() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            this.id = (FUUID) stream.ReadStaticObject(typeof(FUUID));
            this.isPrivate = stream.ReadBoolean();
            // Latitude is read before longitude. Both are doubles, so swapping the order on only
            // one side would not fail; it would transpose the coordinates.
            this.latitude = stream.ReadDouble();
            this.longitude = stream.ReadDouble();
            this.skin = stream.ReadInt32();
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteStaticObject(this.id);
            stream.WriteBoolean(this.isPrivate);
            stream.WriteDouble(this.latitude);
            stream.WriteDouble(this.longitude);
            stream.WriteInt32(this.skin);
        } //WriteExternal

    } //FMapTower

    /// <summary>
    /// A user point on the map with an image id and a last-update time. It derives from FObject
    /// directly, so no base part comes before its fields.
    /// </summary>
    [System.Serializable]
    public class FMapUser : DALRITRO.Serializer.FObject {
        public FUUID id;
        public FUUID imageId;
        public System.Double longitude;
        public System.Double latitude;
        public System.Int64 lastUpdate;
        public FMapUser() {

        }

        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            // Both ids are static FUUID reads, followed by lastUpdate and then latitude and
            // longitude.
            this.id = (FUUID) stream.ReadStaticObject(typeof(FUUID));
            this.imageId = (FUUID) stream.ReadStaticObject(typeof(FUUID));
            this.lastUpdate = stream.ReadInt64();
            this.latitude = stream.ReadDouble();
            this.longitude = stream.ReadDouble();
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteStaticObject(this.id);
            stream.WriteStaticObject(this.imageId);
            stream.WriteInt64(this.lastUpdate);
            stream.WriteDouble(this.latitude);
            stream.WriteDouble(this.longitude);
        } //WriteExternal

    } //FMapUser

    /// <summary>
    /// A visibility flag with the time it last changed and the server time. Both Int64 timestamps
    /// come before the flag on the wire.
    /// </summary>
    [System.Serializable]
    public class FMapVisibilitySettings : DALRITRO.Serializer.FObject {
        public System.Boolean visibleOnMap;
        public System.Int64 lastVisibleOnMapChangeTime;
        public System.Int64 serverTime;
        public FMapVisibilitySettings() {

        }

        public void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            this.lastVisibleOnMapChangeTime = stream.ReadInt64();
            this.serverTime = stream.ReadInt64();
            this.visibleOnMap = stream.ReadBoolean();
        } //ReadExternal

        public void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            stream.WriteInt64(this.lastVisibleOnMapChangeTime);
            stream.WriteInt64(this.serverTime);
            stream.WriteBoolean(this.visibleOnMap);
        } //WriteExternal

    } //FMapVisibilitySettings

    /// <summary>
    /// An item update with initial coordinates, a move price as FGold and a next move time as an
    /// Int64.
    /// </summary>
    [System.Serializable]
    public class FMoveTowerUpdate : FBaseItemUpdate {
        public System.Double longitudeInitial;
        public System.Double latitudeInitial;
        public FGold movePrice;
        public System.Int64 nextMoveTime;
        public FMoveTowerUpdate() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            this.latitudeInitial = stream.ReadDouble();
            this.longitudeInitial = stream.ReadDouble();
            // movePrice is a static FGold read, written back with WriteStaticObject.
            this.movePrice = (FGold) stream.ReadStaticObject(typeof(FGold));
            this.nextMoveTime = stream.ReadInt64();
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteDouble(this.latitudeInitial);
            stream.WriteDouble(this.longitudeInitial);
            stream.WriteStaticObject(this.movePrice);
            stream.WriteInt64(this.nextMoveTime);
        } //WriteExternal

    } //FMoveTowerUpdate

}
