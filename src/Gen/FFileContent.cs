/*
 * Carries lines of text as a string array in an item update, written after the base part.
 */
namespace Gen {

    [System.Serializable]
    public class FFileContent : FBaseItemUpdate {
        public System.String[] lines;
        public FFileContent() {

        }

        public override void ReadExternal(DALRITRO.Serializer.FInputStream stream) {
            base.ReadExternal(stream);
            // Read back as an array although the writer uses the collection method; the true flag
            // must be the same on both sides.
            this.lines = stream.ReadStaticArray<System.String>(true);
        } //ReadExternal

        public override void WriteExternal(DALRITRO.Serializer.FOutputStream stream) {
            base.WriteExternal(stream);
            stream.WriteStaticCollection(this.lines, true);
        } //WriteExternal

    } //FFileContent

}
