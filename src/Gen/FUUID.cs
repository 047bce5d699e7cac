/*
 * Stores an identifier as four 32-bit ints and moves them in a fixed sequence.
 */
using DALRITRO.Serializer;
using System;
namespace Gen {
[System.Serializable]
public class FUUID : FObject {
  public int mostSigBits1;
  public int mostSigBits2;
  public int leastSigBits1;
  public int leastSigBits2;
  public FUUID() {
  }
  /// <summary>
  /// The two leastSigBits values are read before the two mostSigBits values, the ordinal name
  /// order; the write side keeps that sequence.
  /// </summary>
  public void ReadExternal(FInputStream stream) {
    leastSigBits1 = stream.ReadInt32();
    leastSigBits2 = stream.ReadInt32();
    mostSigBits1 = stream.ReadInt32();
    mostSigBits2 = stream.ReadInt32();
  }
  public void WriteExternal(FOutputStream stream) {
    stream.WriteInt32(leastSigBits1);
    stream.WriteInt32(leastSigBits2);
    stream.WriteInt32(mostSigBits1);
    stream.WriteInt32(mostSigBits2);
  }
}
}
