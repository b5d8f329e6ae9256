using System;
using System.IO;
using TalnoNor.Manager;
using TalnoNor.Model;
using Xunit;

namespace GameCheck.Tests
{
    public class SerializeTests
    {
        private static string TempFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        [Fact]
        public void GzipXmlFileIsNullWhenMissingAndThrowsWhenNotPacked()
        {
            var path = TempFile();

            Assert.Null(Serialize.DeserializeGzipXMLFile<UsefulLinks>(path));
            // Unlike the other readers this one throws; its caller (ClientInfo.7.cs:207) catches.
            File.WriteAllText(path, "<UsefulLinks/>");
            Assert.ThrowsAny<InvalidDataException>(() => Serialize.DeserializeGzipXMLFile<UsefulLinks>(path));
        }

        [Fact]
        public void AttributeFromXmlFileIgnoresNamespaces()
        {
            var path = TempFile();
            File.WriteAllText(path, "<Manifest xmlns=\"urn:m\" VersionNum=\"1.2\"/>");

            Assert.Equal("1.2", Serialize.GetAtributeValueFromXmlFile(path, "//Manifest", "VersionNum"));
            Assert.Null(Serialize.GetAtributeValueFromXmlFile(path, "//Manifest", "Build"));
            Assert.Null(Serialize.GetAtributeValueFromXmlFile(TempFile(), "//Manifest", "VersionNum"));
        }
    }
}
