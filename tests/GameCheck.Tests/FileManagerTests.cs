using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using TalnoNor.Extensions;
using TalnoNor.Manager;
using WGDevTools.model;
using Xunit;

namespace GameCheck.Tests
{
    public class FileManagerTests
    {
        private static string NewDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ReportFileDecodesWithReportFormat()
        {
            var path = Path.Combine(NewDir(), "r.gch");
            var log = new LogFile { TalnoNorLog = "line", DictScreens = new Dictionary<string, byte[]> { ["s.png"] = new byte[] { 1, 2 } } };

            Assert.True(FileManager.PackReportsToGzip(log, path));

            var key = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            var binder = new PreMergeToMergedDeserializationBinder();
            LogFile read;
            using (var des = DES.Create())
            using (var cs = new CryptoStream(File.OpenRead(path), des.CreateDecryptor(key, key), CryptoStreamMode.Read))
            using (var gz = new GZipStream(cs, CompressionMode.Decompress))
#pragma warning disable SYSLIB0011
                read = (LogFile)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter { Binder = binder }.Deserialize(gz);
#pragma warning restore SYSLIB0011

            Assert.Equal("line", read.TalnoNorLog);
            Assert.Equal(new byte[] { 1, 2 }, read.DictScreens["s.png"]);
            // Reports written before the merge name other assemblies.
            Assert.Equal(typeof(LogFile), binder.BindToType("WGDevTools", "WGDevTools.model.LogFile"));
            // A type no report holds is refused rather than left to the formatter.
            Assert.Throws<SerializationException>(() => binder.BindToType("mscorlib", "System.Version"));
        }

        [Fact]
        public void ReadLogsFromDirectoryKeepsNewestWithMarkers()
        {
            var dir = NewDir();
            var cp1251 = Encoding.GetEncoding(1251);
            File.WriteAllText(Path.Combine(dir, "old.log"), "old", cp1251);
            File.SetLastWriteTime(Path.Combine(dir, "old.log"), DateTime.Now.AddHours(-1));
            var path = Path.Combine(dir, "new.log");

            // The client still holds its log open for writing.
            using (var writer = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                var bytes = cp1251.GetBytes("Ошибка");
                writer.Write(bytes, 0, bytes.Length);
                writer.Flush();

                Assert.Equal("Ошибка", FileManager.ReadStringFromFile(path, cp1251));
                Assert.Equal("-[new.log]-" + Environment.NewLine + "Ошибка" + Environment.NewLine + "[-----------]" + Environment.NewLine,
                    FileManager.ReadLogsFromDirectory(dir, "*.log", cp1251, 1));
            }
        }

        [Fact]
        public void PythonLogJoinsOldestFirstAndCutsAtSeparator()
        {
            var dir = NewDir();
            // Windows-style relative names are literal file names on Linux; the folder serves Windows.
            Directory.CreateDirectory(Path.Combine(dir, "profile"));
            File.WriteAllText(Path.Combine(dir, @"profile\python_3.log"), "3");
            File.WriteAllText(Path.Combine(dir, @"profile\python_1.log"), "1");
            File.WriteAllText(Path.Combine(dir, @"profile\python.log"), "0");

            Assert.Equal("310", FileManager.GetPythonLogWOWS(dir, new LogFile()));
            // The tail is kept from the line break before the first separator in it.
            Assert.Equal("\r\nSEP tail", FileManager.CutLargeStringFromStart("0123456789\r\nSEP tail", 12, "SEP", new LogFile()));
            Assert.Equal("short", FileManager.CutLargeStringFromStart("short", 12, "SEP", new LogFile()));
        }

        [Fact]
        public void HelpersFailSoftly()
        {
            var dir = NewDir();

            Assert.False(FileManager.PackReportsToGzip(new LogFile(), Path.Combine(dir, "no", "r.gch")));
            Assert.Equal("", FileManager.ReadStringFromFile(Path.Combine(dir, "none.log"), Encoding.UTF8));
            Assert.Equal("", FileManager.ReadLogsFromDirectory(Path.Combine(dir, "no"), "*.log", Encoding.UTF8));
            // The mail filter of ClientInfo.StoreLogsAndReportFiles.cs:83 gets "" when the log is missing.
            Assert.Equal("a@b", "a@b".ReplaceByRegexPattern("([a-z", "x"));
            Assert.Equal("", ((string)null).ReplaceByRegexPattern("a", "x"));
            // Preferences that do not parse cannot be cleaned of the login, so nothing is given.
            Assert.Equal("", FileManager.DeleteMailFromPref("<root><scriptsPreferences><net_credentials><login>me@mail.ru</login>"));
        }
    }
}
