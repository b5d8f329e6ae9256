/*
 * These tests check the Serialize readers and ClientFileDecryptor against temporary files,
 * covering missing files, content in an unexpected form and partial matches. Each test makes its
 * own paths, so no file is shared between tests.
 */
using System;
using System.IO;
using TalnoNor.Components.Clientdecrypt;
using TalnoNor.Manager;
using TalnoNor.Model;
using Xunit;

namespace GameCheck.Tests
{
    public class SerializeTests
    {
        /// <summary>
        /// The "N" GUID gives a new name on each call; the file itself is not created.
        /// </summary>
        private static string TempFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        [Fact]
        public void GzipXmlFileIsNullWhenMissingAndThrowsWhenNotPacked()
        {
            var path = TempFile();

            Assert.Null(Serialize.DeserializeGzipXMLFile<UsefulLinks>(path));
            // Unlike the other readers this one throws; its caller (ClientInfo.StoreEtalonDataAndHashing.cs:207) catches.
            File.WriteAllText(path, "<UsefulLinks/>");
            // Plain XML text is not gzip data; ThrowsAny also accepts exceptions derived from
            // InvalidDataException.
            Assert.ThrowsAny<InvalidDataException>(() => Serialize.DeserializeGzipXMLFile<UsefulLinks>(path));
        }

        [Fact]
        public void AttributeFromXmlFileIgnoresNamespaces()
        {
            var path = TempFile();
            // The root carries a default namespace, and the unprefixed //Manifest must still find
            // it.
            File.WriteAllText(path, "<Manifest xmlns=\"urn:m\" VersionNum=\"1.2\"/>");

            Assert.Equal("1.2", Serialize.GetAttributeValueFromXmlFile(path, "//Manifest", "VersionNum"));
            // A missing attribute and a missing file both give null rather than throwing.
            Assert.Null(Serialize.GetAttributeValueFromXmlFile(path, "//Manifest", "Build"));
            Assert.Null(Serialize.GetAttributeValueFromXmlFile(TempFile(), "//Manifest", "VersionNum"));
        }

        [Fact]
        public void SearchTextNeedsBothMarkers()
        {
            Assert.Equal("xy", Serialize.SearchText("a[xy]b", "[", "]", 0));
            // Without the opening marker the result is an empty string, not null.
            Assert.Equal("", Serialize.SearchText("axy]b", "[", "]", 0));
        }

        [Fact]
        public void PrimitivesFileIsReadAndLetGo()
        {
            var path = TempFile();
            // Header, one index entry (size 8, name "a") and the index length.
            File.WriteAllBytes(path, new byte[] { 0x65, 0x4E, 0xA1, 0x42, 8, 0, 0, 0, 1, 0, 0, 0, (byte)'a', 9, 0, 0, 0 });

            Assert.Contains("<primitive id=\"a\">", new ClientFileDecryptor().DecryptFile(path));
            // Opening with FileShare.None fails if a handle to the file is still open, so this
            // line checks that DecryptFile released the file.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }
    }
}
