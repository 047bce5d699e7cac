/*
 * Carries the current user's id, phone, name and registration-finished flag as an item update. The
 * base part is serialized first, then phone, registrationFinished, userId and userName in ordinal
 * order.
 */
namespace Gen {

    [System.Serializable]
    public class FCurrentUserUpdate : FBaseItemUpdate {
        public FUUID userId;
        public System.String phone;
        public System.Boolean registrationFinished;
        public System.String userName;
        public FCurrentUserUpdate() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            this.phone = stream.ReadUtfString();
            this.registrationFinished = stream.ReadBoolean();
            // userId goes through the static-object path with FUUID given explicitly, not the
            // dynamic path some other messages use for ids. It pairs with WriteStaticObject in
            // WriteExternal.
            this.userId = (FUUID) stream.ReadStaticObject(typeof(FUUID));
            this.userName = stream.ReadUtfString();
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteUtfString(this.phone);
            stream.WriteBoolean(this.registrationFinished);
            stream.WriteStaticObject(this.userId);
            stream.WriteUtfString(this.userName);
        } //WriteExternal

    } //FCurrentUserUpdate

}
