/*
 * Converts between dashed hex UUID strings and Gen.FUUID, which holds 128 bits as four 32-bit
 * ints, and compares two FUUIDs field by field. toFUUID parses hex pairs into 16 bytes and reads
 * them big-endian. toString writes each int back as eight lowercase hex digits and restores the
 * 8-4-4-4-12 dash layout, so the two round-trip apart from letter case.
 */
using System;
using System.Linq;

public class FUUIDUtils
{
    /// <summary>
    /// Null or whitespace input yields null. With the dashes removed, the string needs at least 32
    /// hex digits and an even length; fewer bytes make BitConverter throw, and an odd length makes
    /// Substring throw.
    /// </summary>
    public static Gen.FUUID toFUUID(string str)
    {
        if (net.dalnotro.ssg.util.StringUtils.isNullOrWhiteSpace(str)) { return null; }

        byte[] bytes = StringToByteArray(str.Replace("-", string.Empty)); //remove dashes
        Gen.FUUID uuid = new Gen.FUUID();
        // BitConverter reads in host byte order, so on little-endian hosts each 4-byte group is
        // reversed first; either way the hex text "01020304..." gives mostSigBits1 == 0x01020304.
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(bytes, 0, 4);
            uuid.mostSigBits1 = BitConverter.ToInt32(bytes, 0);
            Array.Reverse(bytes, 4, 4);
            uuid.mostSigBits2 = BitConverter.ToInt32(bytes, 4);
            Array.Reverse(bytes, 8, 4);
            uuid.leastSigBits1 = BitConverter.ToInt32(bytes, 8);
            Array.Reverse(bytes, 12, 4);
            uuid.leastSigBits2 = BitConverter.ToInt32(bytes, 12);
        }
        else
        {
            uuid.mostSigBits1 = BitConverter.ToInt32(bytes, 0);
            uuid.mostSigBits2 = BitConverter.ToInt32(bytes, 4);
            uuid.leastSigBits1 = BitConverter.ToInt32(bytes, 8);
            uuid.leastSigBits2 = BitConverter.ToInt32(bytes, 12);
        }

        return uuid;
    }

    /// <summary>
    /// Both arguments must be non-null; a null one throws NullReferenceException.
    /// </summary>
    public static bool equals(Gen.FUUID id1, Gen.FUUID id2)
    {
        return id1.mostSigBits1 == id2.mostSigBits1 && id1.mostSigBits2 == id2.mostSigBits2 && id1.leastSigBits1 == id2.leastSigBits1 && id1.leastSigBits2 == id2.leastSigBits2;
    }

    public static string toString(Gen.FUUID id)
    {
        string result = _intToHex(id.mostSigBits1) + _intToHex(id.mostSigBits2) + _intToHex(id.leastSigBits1) + _intToHex(id.leastSigBits2);

        int[] dashAt = new int[] { 8, 12, 16, 20 };
        string res = string.Empty;
        int index = 0;
        for (int i = 0; i < result.Length; i++)
        {
            // Dashes go before indices 8, 12, 16 and 20 of the 32-character string, giving
            // 8-4-4-4-12 groups; index advances through dashAt so each position is matched once.
            if (index < dashAt.Length && i == dashAt[index])
            { //insert dashes
                res += "-";
                index++;
            }
            res += result[i];
        }
        return res;
    }

    private static byte[] StringToByteArray(string hex)
    {
        // Takes every even offset and parses the two characters there as base 16, so "0aff"
        // becomes {0x0a, 0xff}.
        return Enumerable.Range(0, hex.Length)
                         .Where(x => x % 2 == 0)
                         .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                         .ToArray();
    }

    private static string _intToHex(int i)
    {
        string str = string.Empty;
        str += _digitToHex(i >> 24);
        str += _digitToHex(i >> 16);
        str += _digitToHex(i >> 8);
        str += _digitToHex(i);
        return str;
    }

    /// <summary>
    /// Masks to the low byte so shifted negative values still give two digits, then left-pads: 0x5
    /// gives "005" and keeps "05", while 0x1ab masks to 0xab and gives "ab".
    /// </summary>
    private static string _digitToHex(int d)
    {
        string padded = "00" + Convert.ToString(d & 0xff, 16);
        return padded.Substring(padded.Length - 2);
    }
}
