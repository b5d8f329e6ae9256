/*
 * Checks that GetFilesMd5Hash matches .NET's own MD5 of the same bytes, and that
 * TorrentReader.Read throws on malformed bencoded files.
 */
using System;
using System.IO;
using System.Text;
using TalnoNor.Manager;
using Xunit;
using Hashes = TalnoNor.Components.MD5;

namespace GameCheck.Tests
{
    public class TorrentReaderTests
    {
        /// <summary>
        /// Each part is either a byte array or a string written as ASCII, in order, into a new
        /// temporary file whose path is returned; a part of any other type fails the cast.
        /// </summary>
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
        public void Md5OfAFileIsLowerHex()
        {
            var data = Write("abcde");

            // The expected value is lower-case hex of the MD5 of the same five bytes.
            Assert.Equal(Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.ASCII.GetBytes("abcde"))),
                Hashes.GetFilesMd5Hash(data));
        }

        [Fact]
        public void BrokenTorrentThrows()
        {
            // Assert.Throws matches only the exact Exception type, so a derived exception would
            // fail this test.
            Assert.Throws<Exception>(() => new TorrentReader().Read(Write("le")));
            // A length past the end of the data.
            Assert.Throws<Exception>(() => new TorrentReader().Read(Write("d1:a9:xe")));
        }
    }
}
