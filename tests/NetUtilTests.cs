/*
 * Tests the small utilities in net.dalnotro.ssg.util. Interpolator sorts its keys and finds
 * neighbours the way Java's floor, ceiling, lower and higher lookups do. IntRange includes both
 * ends. BadException's helpers throw only when their condition holds, format only when given
 * arguments, and keep a cause as the inner exception.
 */
using System;
using System.Collections.Generic;
using net.dalnotro.ssg.util;
using Xunit;

namespace Dalritro.Tests
{
    public class NetUtilTests
    {
        /// <summary>
        /// Built from keys given out of order; every lookup below relies on them being sorted to
        /// 10, 20, 30.
        /// </summary>
        private static readonly Interpolator<int, string> table =
            Interpolator<int, string>.from(new Dictionary<int, string> { { 30, "c" }, { 10, "a" }, { 20, "b" } });

        [Theory]
        [InlineData("floor", 15, 10)]
        [InlineData("floor", 20, 20)]
        [InlineData("floor", 5, null)]
        [InlineData("ceiling", 15, 20)]
        [InlineData("ceiling", 20, 20)]
        [InlineData("ceiling", 35, null)]
        [InlineData("lower", 20, 10)]
        [InlineData("lower", 15, 10)]
        [InlineData("lower", 10, null)]
        [InlineData("higher", 20, 30)]
        [InlineData("higher", 15, 20)]
        [InlineData("higher", 30, null)]
        public void InterpolatorFindsTheNeighbouringKey(string lookup, int key, int? expected)
        {
            // floor is the greatest key ≤ the given key, ceiling the least ≥, lower the greatest
            // strictly below, higher the least strictly above; with no such key the entry is null.
            var entry = lookup == "floor" ? table.floorEntry(key)
                : lookup == "ceiling" ? table.ceilingEntry(key)
                : lookup == "lower" ? table.lowerEntry(key)
                : table.higherEntry(key);
            // entry?.getKey() turns a missing entry into null, which matches the null expectation.
            Assert.Equal(expected, entry?.getKey());
        }

        [Fact]
        public void InterpolatorEndsAndEmptyTable()
        {
            Assert.Equal(10, table.getLowest().getKey());
            Assert.Equal("c", table.getHighest().getValue());
            // An empty table is refused at construction, so getLowest and getHighest always have
            // an entry to return.
            Assert.Throws<BadException>(() => Interpolator<int, string>.from(new Dictionary<int, string>()));
            var nullValue = Interpolator<int, string>.from(new Dictionary<int, string> { { 1, null } }).getLowest();
            // HashSet.Contains uses the entry's hash code and Equals, so an entry with a null
            // value must still compare by key and value.
            Assert.Contains(new InterpolatorEntry<int, string>(1, null), new HashSet<InterpolatorEntry<int, string>> { nullValue });
        }

        [Theory]
        [InlineData(1, 3, 1, true)]
        [InlineData(1, 3, 3, true)]
        [InlineData(1, 3, 4, false)]
        [InlineData(1, 3, 0, false)]
        [InlineData(3, 1, 2, false)]
        public void IntRangeIncludesBothEnds(int from, int to, int value, bool inRange)
        {
            Assert.Equal(inRange, new IntRange(from, to).isInRange(value));
        }

        [Fact]
        public void BadExceptionFormatsOnlyWhenGivenArguments()
        {
            // With arguments the message is format-filled: "x={0} y={1}" with 1 and 2 gives "x=1
            // y=2".
            Assert.Equal("x=1 y=2", Assert.Throws<BadException>(() => BadException.die("x={0} y={1}", 1, 2)).Message);
            // With no arguments the text is used as it stands, so "{0}" stays literal.
            Assert.Equal("{0}", Assert.Throws<BadException>(() => BadException.dieIf(true, "{0}")).Message);
            Assert.Equal("a 5", Assert.Throws<BadException>(() => BadException.dieIf(true, "a {0}", 5)).Message);
            // assertNotNull builds its message as the name followed by " is null".
            Assert.Equal("id is null", Assert.Throws<BadException>(() => BadException.assertNotNull(null, "id")).Message);
            Assert.Equal("n 7", Assert.Throws<BadException>(() => BadException.dieIfNull(null, "n {0}", 7)).Message);
            // The single-string dieIf throws with that string as the message; a null string throws
            // nothing.
            Assert.Equal("bad", Assert.Throws<BadException>(() => BadException.dieIf("bad")).Message);
            // A false condition, a null message, or a non-null value never throws.
            BadException.dieIf(false, "{0}");
            BadException.dieIf(null);
            BadException.dieIfNull(1, "n");
            BadException.assertNotNull("", "id");
        }

        [Fact]
        public void BadExceptionKeepsItsCause()
        {
            var cause = new InvalidOperationException("inner");
            var e = Assert.Throws<BadException>(() => BadException.die(cause));
            Assert.Same(cause, e.InnerException);
            // With only a cause, the message is the cause's full ToString().
            Assert.Equal(cause.ToString(), e.Message);
            // With a cause and a format, the message is formatted from the arguments, and the
            // cause is still kept as the inner exception.
            e = Assert.Throws<BadException>(() => BadException.die(cause, "at {0}", 3));
            Assert.Same(cause, e.InnerException);
            Assert.Equal("at 3", e.Message);
            Assert.Same(cause, Assert.Throws<BadException>(() => BadException.die("m", cause)).InnerException);
        }
    }
}
