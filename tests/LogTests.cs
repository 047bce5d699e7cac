using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Util;
using Xunit;

namespace Dalritro.Tests
{
    [Collection("Engine")]
    public class LogTests
    {
        [Fact]
        public void EnableLoggingInFileWritesEachLine()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
            Log.Info("before");
            Log.EnableLoggingInFile(path);
            Log.Info("hello {0}", 1);
            Log.Warn("{x}");
            Log.Error(new InvalidOperationException("boom"));
            string[] lines;
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                lines = reader.ReadToEnd().Split('\n');
            }
            var entries = lines.Where(l => l.Contains(" | ")).ToArray();
            Assert.Equal(new[] { "Log: hello 1", "Warning: {x}", "Exception: InvalidOperationException: boom" },
                entries.Select(l => l.Substring(l.IndexOf(" | ") + 3)));
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d \| ", entries[0]);
            // plain logs keep their stack trace on the lines below; warnings lose it
            var info = Array.IndexOf(lines, entries[0]);
            Assert.StartsWith("   at ", lines[info + 1]);
            Assert.Equal(entries[2], lines[Array.IndexOf(lines, entries[1]) + 1]);
        }
    }
}
