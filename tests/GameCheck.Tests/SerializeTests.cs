using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using TalnoNor.Manager;
using TalnoNor.Model;
using TalnoNor.Model.AppConfig.CommandLine;
using Xunit;

namespace GameCheck.Tests
{
    public class SerializeTests
    {
        private const string Links = "<UsefulLinks><LinkKnownBase_PC><Adress>http://127.0.0.1/kb</Adress><LinkText>KB</LinkText></LinkKnownBase_PC>"
            + "<Links_NET><Link><Adress>http://127.0.0.1/net</Adress></Link></Links_NET></UsefulLinks>";

        private static string TempFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        [Fact]
        public void UsefulLinksFromXmlString()
        {
            var links = Links.DeserializeFromXmlString<UsefulLinks>();

            Assert.Equal("KB", links.LinkKnownBase_PC.LinkText);
            Assert.Equal("http://127.0.0.1/net", Assert.Single(links.Links_NET).Adress);
            Assert.Null("<UsefulLinks>".DeserializeFromXmlString<UsefulLinks>());
        }

        [Fact]
        public void GzipXmlFileReadsOrThrows()
        {
            var path = TempFile();
            using (var gz = new GZipStream(File.Create(path), CompressionMode.Compress))
                gz.Write(Encoding.UTF8.GetBytes(Links));

            Assert.Equal("http://127.0.0.1/kb", Serialize.DeserializeGzipXMLFile<UsefulLinks>(path).LinkKnownBase_PC.Adress);
            Assert.Null(Serialize.DeserializeGzipXMLFile<UsefulLinks>(TempFile()));
            // Unlike the other readers this one throws; its caller (ClientInfo.7.cs:207) catches.
            File.WriteAllText(path, Links);
            Assert.ThrowsAny<InvalidDataException>(() => Serialize.DeserializeGzipXMLFile<UsefulLinks>(path));
        }

        [Fact]
        public void AttributeFromXmlFileIgnoresNamespaces()
        {
            var path = TempFile();
            File.WriteAllText(path, "<Manifest xmlns=\"urn:m\" VersionNum=\"1.2\"><Misc GAMEID=\"g1\"/></Manifest>");

            Assert.Equal("1.2", Serialize.GetAtributeValueFromXmlFile(path, "//Manifest", "VersionNum"));
            Assert.Equal("g1", Serialize.GetAtributeValueFromXmlFile(path, "//Manifest//Misc", "GAMEID"));
            Assert.Null(Serialize.GetAtributeValueFromXmlFile(path, "//Manifest", "Build"));
            Assert.Null(Serialize.GetAtributeValueFromXmlFile(TempFile(), "//Manifest", "VersionNum"));
        }

        [Fact]
        public void CommandLineSurvivesJsonHandOver()
        {
            var json = Serialize.SerializeJsonToString(new CommandLineOptions(new string[0], "GameCheck.exe --gamecheckreport"));

            Assert.Equal("GameCheck.exe --gamecheckreport", Serialize.DeserializeJson<CommandLineOptions>(json).CommandLine);
            // The updater's hand-over falls back to the own command line on null.
            Assert.Null(Serialize.DeserializeJson<CommandLineOptions>("{"));
        }
    }
}
