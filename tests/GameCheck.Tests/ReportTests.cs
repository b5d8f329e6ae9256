/*
 * Reads .log files from a temporary directory with ReadLogsFromDirectory and checks that
 * ReportBlocks.Split returns one block per file, keyed by file name and holding that file's full
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TalnoNor.Manager;
using Xunit;

namespace GameCheck.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Builds an expected pair of file name and text.
        /// </summary>
        private static KeyValuePair<string, string> Block(string name, string text) => new KeyValuePair<string, string>(name, text);

        [Fact]
        public void SplitGivesEachFileOfReadLogsFromDirectory()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.log"), "one" + Environment.NewLine + "two");
            // a.log is dated an hour earlier than b.log and is listed first in the expected
            // blocks; its two lines must stay in one block.
            File.SetLastWriteTime(Path.Combine(dir, "a.log"), DateTime.Now.AddHours(-1));
            File.WriteAllText(Path.Combine(dir, "b.log"), "three");

            var blocks = ReportBlocks.Split(FileManager.ReadLogsFromDirectory(dir, "*.log", Encoding.UTF8));

            Assert.Equal(new[] { Block("a.log", "one" + Environment.NewLine + "two"), Block("b.log", "three") }, blocks);
        }
    }
}
