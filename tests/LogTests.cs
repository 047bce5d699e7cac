/*
 * Checks that logging can be sent to a file and how each level is written there. Every entry
 * starts with a timestamp and " | ", then the level label and the text. Info lines are followed by
 * their stack trace, while warnings are not.
 */
using System;
using System.IO;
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
            // A fresh file name per run, so earlier runs leave nothing behind in this file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
            Log.EnableLoggingInFile(path);
            Log.Info("hello {0}", 1);
            Log.Warn("{x}");
            Log.Error(new InvalidOperationException("boom"));
            string[] lines;
            // FileShare.ReadWrite lets this read open succeed even if another handle still holds
            // the file for writing.
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                lines = reader.ReadToEnd().Split('\n');
            }
            // other tests may log meanwhile: find this test's lines
            int At(string entry)
            {
                // Entries are matched by their ending, because the timestamp in front changes from
                // run to run.
                var i = Array.FindIndex(lines, l => l.EndsWith(" | " + entry));
                Assert.True(i >= 0, entry);
                // Timestamp format is "yyyy-MM-dd HH:mm:ss" followed by " | ".
                Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d \| ", lines[i]);
                return i;
            }
            At("Exception: InvalidOperationException: boom");
            // plain logs keep their stack trace on the lines below; warnings lose it
            Assert.StartsWith("   at ", lines[At("Log: hello 1") + 1]);
            // The next line after the warning is already another entry, which shows no trace lines
            // were written under it.
            Assert.Contains(" | ", lines[At("Warning: {x}") + 1]);
        }
    }
}
