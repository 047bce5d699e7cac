/*
 * Holds editable user settings and their binary form. The two image ids and interestedIn go
 * through the dynamic object calls, while gender uses the enum calls, and both sides keep ordinal
 * name order.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FUserSettings : FObject {
  public FUUID imageId;
  public FUUID avatarImageId;
  public int birthdayYmd;
  public FUserGender gender;
  public FUserGender? interestedIn;
  public string aboutMeText;
  public FUserSettings() {
  }
  public void ReadExternal(FInputStream stream) {
    aboutMeText = stream.ReadUtfString();
    // Both image ids are read dynamically and cast, unlike the explicit-type identifier reads
    // elsewhere; WriteDynamicObject matches them on write.
    avatarImageId = (FUUID) stream.ReadDynamicObject();
    birthdayYmd = stream.ReadInt32();
    gender = (FUserGender) stream.ReadEnum(typeof(FUserGender));
    imageId = (FUUID) stream.ReadDynamicObject();
    // Casting to FUserGender? gives a null interestedIn when the read returns null, which the
    // required gender field above cannot hold.
    interestedIn = (FUserGender?) stream.ReadDynamicObject();
  }
  public void WriteExternal(FOutputStream stream) {
    stream.WriteUtfString(aboutMeText);
    stream.WriteDynamicObject(avatarImageId);
    stream.WriteInt32(birthdayYmd);
    stream.WriteEnum(gender);
    stream.WriteDynamicObject(imageId);
    stream.WriteDynamicObject(interestedIn);
  }
}
}
