using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using TalnoNor.Manager;
using Xunit;

namespace GameCheck.Tests
{
    public class ReportTests
    {
        private static KeyValuePair<string, string> Block(string name, string text) => new KeyValuePair<string, string>(name, text);

        [Fact]
        public void SplitGivesEachFileOfReadLogsFromDirectory()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.log"), "one" + Environment.NewLine + "two");
            File.SetLastWriteTime(Path.Combine(dir, "a.log"), DateTime.Now.AddHours(-1));
            File.WriteAllText(Path.Combine(dir, "b.log"), "three");

            var blocks = ReportBlocks.Split(FileManager.ReadLogsFromDirectory(dir, "*.log", Encoding.UTF8));

            Assert.Equal(new[] { Block("a.log", "one" + Environment.NewLine + "two"), Block("b.log", "three") }, blocks);
        }

        [Fact]
        public void SplitDropsClosingLinesAndTextBeforeFirstName()
        {
            var text = string.Join(Environment.NewLine, "head", "-[x.crash]-", "crash", "-----------",
                "-[server]-", "----ping 1----", "reply", "[-----------]", "");

            Assert.Equal(new[] { Block("x.crash", "crash"), Block("server", "----ping 1----" + Environment.NewLine + "reply") }, ReportBlocks.Split(text));
            Assert.Empty(ReportBlocks.Split(null));
        }

        [Fact]
        public void DumpsShowTextOfTheirCrashFile()
        {
            var dumps = new Dictionary<string, byte[]> { ["a.dmp"] = new byte[1], ["b.dmp"] = new byte[1] };
            var crashes = new Dictionary<string, byte[]> { ["a.crash"] = Encoding.GetEncoding(1251).GetBytes("Ошибка") };

            Assert.Equal(new[] { Block("a.dmp", "Ошибка"), Block("b.dmp", "") }, ReportBlocks.Dumps(dumps, crashes));
            Assert.Empty(ReportBlocks.Dumps(null, crashes));
        }

        [Fact]
        public void ZipEntriesListNamesAndSkipDamagedArchive()
        {
            var stream = new MemoryStream();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                archive.CreateEntry("dump.dmp");
                archive.CreateEntry("logs/python.log");
            }

            var zips = new Dictionary<string, byte[]> { ["r.zip"] = stream.ToArray(), ["bad.zip"] = new byte[] { 1, 2, 3 } };

            Assert.Equal(new[] { Block("r.zip", "dump.dmp" + Environment.NewLine + "logs/python.log"), Block("bad.zip", "") }, ReportBlocks.ZipEntries(zips));
        }
    }
}
