/*
 * Unit checks for the Util helpers, none of which need the engine loop. They cover a
 * fixed-capacity LRU cache with a getter that fills misses, an observer that dispatches in
 * subscription order, dictionary lookups with defaults and their text form, URL path segments,
 * writes that happen only when content changes, an absolute-tolerance double comparison, and JSON
 * for lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Util;
using Xunit;

namespace Dalritro.Tests
{
    public class UtilTests
    {
        [Fact]
        public void LRUCacheEvictsTheLeastRecentlyUsed()
        {
            // Trace with capacity 2: after a and b are added, reading a makes b the least recent,
            // so adding c evicts b.
            var cache = new LRUCache<string, string>(2);
            cache.Add("a", "1");
            cache.Add("b", "2");
            Assert.Equal("1", cache.Get("a"));
            cache.Add("c", "3");
            Assert.Null(cache.Get("b"));
            Assert.Equal(2, cache.Size);
            // updating a key moves it to the end without evicting
            cache.Add("a", "4");
            // After a is updated the order is c then a, so adding d evicts c.
            cache.Add("d", "5");
            Assert.Equal(("4", null, "5"), (cache.Get("a"), cache.Get("c"), cache.Get("d")));
            // The factory fills the miss and stores its result. Reading d earlier left a as the
            // least recent entry, so adding e evicts a.
            Assert.Equal("e!", cache.Get("e", k => k + "!"));
            Assert.Equal("e!", cache.Get("e"));
            Assert.Null(cache.Get("a"));
        }

        [Fact]
        public void ObserverDispatchesInSubscriptionOrder()
        {
            var observer = new Observer<int>();
            var got = new List<string>();
            Observer<int>.GenericEventHandler a = v => got.Add("a" + v), b = v => got.Add("b" + v);
            observer.Subscribe(a);
            observer.Subscribe(b);
            // Subscribing a twice keeps both entries. Unsubscribe removes only the first, so a
            // still runs once, after b.
            observer.Subscribe(a);
            observer.Dispatch(1);
            observer.Unsubscribe(a);
            observer.Dispatch(2);
            Assert.Equal(new[] { "a1", "b1", "a1", "b2", "a2" }, got);
            // Subscribing from inside a handler while Dispatch is running makes Dispatch throw
            // InvalidOperationException.
            observer.Subscribe(v => observer.Subscribe(b));
            Assert.Throws<InvalidOperationException>(() => observer.Dispatch(3));
        }

        [Fact]
        public void DictionaryUtilsDefaultsAndText()
        {
            var map = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };
            Assert.Equal(2, DictionaryUtils.GetParam(map, "b"));
            // A missing key gives the value type's default unless a default is passed.
            Assert.Equal(0, DictionaryUtils.GetParam(map, "c"));
            Assert.Equal(9, DictionaryUtils.GetParam(map, "c", 9));
            // Every entry is followed by a comma, the last one included, and an empty map gives
            // just the braces.
            Assert.Equal("{a=1,b=2,}", DictionaryUtils.ToString(map));
            Assert.Equal("{}", DictionaryUtils.ToString(new Dictionary<string, int>()));
        }

        /// <summary>
        /// Only the path parts count: host, port and query are dropped, and a root path or a string
        /// that is not a URL gives an empty array.
        /// </summary>
        [Theory]
        [InlineData("http://127.0.0.1:8080/towers/7/edit?x=1", new[] { "towers", "7", "edit" })]
        [InlineData("http://127.0.0.1/", new string[0])]
        [InlineData("not a url", new string[0])]
        public void URLSegments(string url, string[] segments)
        {
            Assert.Equal(segments, URLUtils.GetSegments(url));
        }

        [Fact]
        public void FileUtilsWritesOnlyChangedContent()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var file = Path.Combine(dir, "a.txt");
            // SaveContent returns true only when it writes. Unchanged content gives false, null
            // writes an empty file, and a path in a missing directory returns false instead of
            // throwing.
            Assert.True(FileUtils.SaveContent(file, "one"));
            Assert.False(FileUtils.SaveContent(file, "one"));
            Assert.True(FileUtils.SaveContent(file, "two"));
            Assert.Equal("two", File.ReadAllText(file));
            Assert.True(FileUtils.SaveContent(file, null));
            Assert.Equal("", File.ReadAllText(file));
            Assert.False(FileUtils.SaveContent(Path.Combine(dir, "missing", "b.txt"), "x"));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void NumericEqualityUsesAnAbsoluteTolerance()
        {
            // The tolerance lies between 1e-11 and 1e-9. Two nulls count as equal, and null never
            // equals a number.
            Assert.True(1.0.Equal(1.0 + 1e-11));
            Assert.False(1.0.Equal(1.0 + 1e-9));
            Assert.True(((double?) null).Equal(null));
            Assert.False(((double?) null).Equal(1.0));
            Assert.True(((double?) 2.0).Equal(2.0));
        }

        public class Point
        {
            public int x;
        }

        [Fact]
        public void JsonOfAListJoinsItsElements()
        {
            // Each element is serialized in turn, and the results are joined with commas inside
            // square brackets; an empty list gives [].
            Assert.Equal("[{\"x\":1},{\"x\":2}]", JSONUtils.ToJson(new List<Point> { new Point { x = 1 }, new Point { x = 2 } }));
            Assert.Equal("[]", JSONUtils.ToJson(new List<Point>()));
        }
    }
}
