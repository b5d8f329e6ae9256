using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TalnoNor.Manager;
using Xunit;
using Hashes = TalnoNor.Components.MD5;

namespace GameCheck.Tests
{
    public class TorrentReaderTests
    {
        private static string Write(params object[] parts)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            using (var file = File.Create(path))
                foreach (var part in parts)
                {
                    var bytes = part as byte[] ?? Encoding.ASCII.GetBytes((string)part);
                    file.Write(bytes, 0, bytes.Length);
                }
            return path;
        }

        [Fact]
        public void FileListAndHashesMatch()
        {
            var data = Write("abcde");
            var sha1 = System.Security.Cryptography.SHA1.HashData(Encoding.ASCII.GetBytes("abcde"));
            var reader = new TorrentReader();

            reader.Read(Write("d4:infod5:filesld6:lengthi5e4:pathl3:dir5:a.bine4:sha120:", sha1,
                "ed4:attr1:p6:lengthi0e4:pathl4:.padeeeee"));

            var files = (List<object>)((Dictionary<string, object>)reader.Dict["info"])["files"];
            var first = (Dictionary<string, object>)files[0];
            Assert.Equal(5UL, first["length"]);
            Assert.Equal(new object[] { "dir", "a.bin" }, (List<object>)first["path"]);
            // Bytes that are not UTF-8 come back as upper hex, as the file hash does.
            Assert.Equal(Hashes.GetFilesSha1Hash(data), first["sha1"]);
            Assert.Equal("p", ((Dictionary<string, object>)files[1])["attr"]);
            Assert.Equal(Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.ASCII.GetBytes("abcde"))),
                Hashes.GetFilesMd5Hash(data));
        }

        [Fact]
        public void BrokenTorrentThrows()
        {
            Assert.Throws<Exception>(() => new TorrentReader().Read(Write("le")));
            // A length past the end of the data.
            Assert.Throws<Exception>(() => new TorrentReader().Read(Write("d1:a9:xe")));
        }
    }
}
