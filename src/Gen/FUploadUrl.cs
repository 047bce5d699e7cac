/*
 * Pairs an upload address with the image identifier it belongs to.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FUploadUrl : FObject {
  public string url;
  public FUUID imageId;
  public FUploadUrl() {
  }
  /// <summary>
  /// imageId precedes url in both directions, following ordinal name order.
  /// </summary>
  public void ReadExternal(FInputStream stream) {
    imageId = (FUUID) stream.ReadStaticObject(typeof(FUUID));
    url = stream.ReadUtfString();
  }
  public void WriteExternal(FOutputStream stream) {
    stream.WriteStaticObject(imageId);
    stream.WriteUtfString(url);
  }
}
}
