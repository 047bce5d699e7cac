/*
 * An item update carrying provider names as a string array, written after the base part.
 */
namespace Gen {

    [System.Serializable]
    public class FPhoneVerifiers : FBaseItemUpdate {
        public System.String[] phoneVerifiersProviders;
        public FPhoneVerifiers() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            // The array read pairs with WriteStaticCollection in WriteExternal, and the true flag
            // must be the same in both.
            this.phoneVerifiersProviders = stream.ReadStaticArray<System.String>(true);
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteStaticCollection(this.phoneVerifiersProviders, true);
        } //WriteExternal

    } //FPhoneVerifiers

}
