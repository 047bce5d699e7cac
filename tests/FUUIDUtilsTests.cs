/*
 * Checks that a FUUID parsed from text splits its 32 hex digits into four signed 32-bit parts and
 * prints back in dashed lower case, that blank text gives null, and that too few digits throw.
 */
using System;
using Xunit;

namespace Dalritro.Tests
{
    public class FUUIDUtilsTests
    {
        [Fact]
        public void TextToFUUIDAndBackWithDashes()
        {
            var id = FUUIDUtils.toFUUID("00001000-0000-0000-ffff-ffff0000000a");
            // The digit group "ffffffff" is read as the signed int -1.
            Assert.Equal((0x1000, 0, -1, 10), (id.mostSigBits1, id.mostSigBits2, id.leastSigBits1, id.leastSigBits2));
            Assert.Equal("00001000-0000-0000-ffff-ffff0000000a", FUUIDUtils.toString(id));
            // Dashes are optional, and upper-case digits parse the same.
            Assert.True(FUUIDUtils.equals(id, FUUIDUtils.toFUUID("0000100000000000FFFFFFFF0000000A")));
            Assert.False(FUUIDUtils.equals(id, FUUIDUtils.toFUUID("00001000-0000-0000-ffff-ffff0000000b")));
        }

        [Fact]
        public void BlankTextIsNoIdAndShortTextThrows()
        {
            Assert.Null(FUUIDUtils.toFUUID(null));
            Assert.Null(FUUIDUtils.toFUUID(" "));
            Assert.ThrowsAny<ArgumentException>(() => FUUIDUtils.toFUUID("0000100"));
            Assert.ThrowsAny<ArgumentException>(() => FUUIDUtils.toFUUID("00001000-0000"));
        }
    }
}
