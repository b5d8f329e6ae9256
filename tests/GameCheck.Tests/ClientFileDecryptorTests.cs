using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using TalnoNor.Components.Clientdecrypt;
using Xunit;

namespace GameCheck.Tests
{
    public class ClientFileDecryptorTests
    {
        private static string Write(string name, Action<BinaryWriter> write)
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, name);
            using (var w = new BinaryWriter(File.Create(path)))
                write(w);
            return path;
        }

        private static void Child(BinaryWriter w, short name, int type, int end)
        {
            w.Write(name);
            w.Write(type << 28 | end);
        }

        [Fact]
        public void PackedFileGivesIndentedXml()
        {
            var path = Write("Data.XML", w =>
            {
                w.Write(PackedSection.PackedHeader);
                w.Write((byte)0);
                w.Write(Encoding.ASCII.GetBytes("name\0count\0sub\0flag\0\0"));
                w.Write((short)3);
                w.Write(1 << 28);
                Child(w, 0, 1, 3);
                Child(w, 1, 2, 7);
                Child(w, 2, 0, 20);
                w.Write(Encoding.ASCII.GetBytes("abc"));
                w.Write(300);
                w.Write((short)1);
                w.Write(1 << 28);
                Child(w, 3, 4, 1);
                w.Write((byte)1);
            });

            var xml = new ClientFileDecryptor().DecryptFile(path);

            Assert.Contains(Environment.NewLine + "  <name>abc</name>", xml);
            var root = XElement.Parse(xml);
            Assert.Equal("data.xml", root.Name.LocalName);
            Assert.Equal("300", root.Element("count").Value);
            Assert.Equal("true", root.Element("sub").Element("flag").Value);
        }

        [Fact]
        public void PrimitivesListEveryEntry()
        {
            var path = Write("x.primitives", w =>
            {
                w.Write(ClientFileDecryptor.BinaryHeader);
                w.Write(new byte[20]);
                w.Write(10);
                w.Write(20);
                w.Write(Encoding.ASCII.GetBytes("long_primitive_name1"));
                w.Write(5);
                w.Write(3);
                w.Write(Encoding.ASCII.GetBytes("abc"));
                w.Write(39);
            });

            var entries = XElement.Parse(new ClientFileDecryptor().DecryptFile(path)).Elements("primitive").ToList();

            Assert.Equal(2, entries.Count);
            Assert.Equal("abc", (string)entries[1].Attribute("id"));
            Assert.Equal("16", entries[1].Element("position").Value);
        }

        [Fact]
        public void PlainTextIsReturnedAsIs()
        {
            var path = Write("a.txt", w => w.Write(Encoding.ASCII.GetBytes("plain text")));

            Assert.Equal("plain text", new ClientFileDecryptor().DecryptFile(path));
        }
    }
}
