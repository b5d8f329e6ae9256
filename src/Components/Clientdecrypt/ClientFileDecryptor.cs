using System;
using System.IO;
using System.Text;
using System.Xml;



namespace TalnoNor.Components.Clientdecrypt
{
    public class ClientFileDecryptor
    {
        public PackedSection Ps = new PackedSection();
        public PrimitiveFile Pf = new PrimitiveFile();
        public XmlDocument XDoc;
        public static readonly int BinaryHeader = 0x42A14E65;
        public string PackedFileName = "";
        public string DecryptedOutput;

        /// <summary>
        /// Execute the decryption process
        /// </summary>
        /// <param name="file">Path to file</param>
        /// <returns>String with decrypted file produced</returns>
        public string DecryptFile(string file)
        {
            XDoc = new XmlDocument();
            DecryptedOutput = null;

            PackedFileName = Path.GetFileName(file);

            // Lowercased file name becomes the root element name. XmlDocument rejects names that
            // are not valid XML names, such as one starting with a digit.
            if (PackedFileName != null)
                PackedFileName = PackedFileName.ToLower();

            using var fs = new FileStream(file, FileMode.Open, FileAccess.Read);
           
            using var filereader = new BinaryReader(fs);

            // The first four bytes are read as little-endian Int32 and pick the format. Anything
            // unrecognised is returned as plain text.
            var fileStart = filereader.ReadInt32();

            if (fileStart == PackedSection.PackedHeader)
            {
                DecodePackedFile(filereader);
            }
            else if (fileStart == BinaryHeader)
            {
                // Opens the file a second time by path. The reader here stays open until the
                // method returns; ReadPrimitiveFile closes its own.
                ReadPrimitiveFile(file);
            }
            else
            {
                // The file is re-read as text while the binary stream is still open; both opens
                // are read-only.
                DecryptedOutput = File.ReadAllText(file);
            }

            filereader.Close();

            fs.Close();

            return DecryptedOutput;
        }

        /// <summary>
        /// Format the XML for output
        /// </summary>
        /// <param name="sUnformattedXml">Unformatted XML string</param>
        /// <returns>Formatted XML string</returns>
        private static string FormatXml(string sUnformattedXml)
        {

            var xd = new XmlDocument();
            xd.LoadXml(sUnformattedXml);

            var sb = new StringBuilder();

            var sw = new StringWriter(sb);

            XmlTextWriter xtw = null;

            try
            {
                xtw = new XmlTextWriter(sw) { Formatting = System.Xml.Formatting.Indented };
                xd.WriteTo(xtw);
            }
            finally
            {
                //Закрываем ресурсы
                if (xtw != null)
                    xtw.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Decode a packed file
        /// </summary>
        /// <param name="reader">The file to decode</param>
        public void DecodePackedFile(BinaryReader reader)
        {
            //Read endianess
            reader.ReadSByte();

            //Read the tag dictionary
            var tags = Ps.ReadDictionary(reader);

            //Create the initial XML element
            var rootXmlNode = XDoc.CreateNode(XmlNodeType.Element, PackedFileName,"");

            //Let the parser parse the file.
            Ps.ReadElement(reader, rootXmlNode, XDoc, tags);

            //Append these data
            XDoc.AppendChild(rootXmlNode);

            // Appends rather than assigns. DecryptedOutput is reset in DecryptFile, so the result
            // stays correct only when called through it.
            DecryptedOutput += FormatXml(XDoc.OuterXml);
        }

        /// <summary>
        /// Read a primitives file.
        /// </summary>
        /// <param name="file">File to read primitives from.</param>
        public void ReadPrimitiveFile(string file)
        {
            //Create a new filestream and a binary reader
            using var @in = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read));

            //Create a new element for us to use
            var rootXmlNode = XDoc.CreateNode(XmlNodeType.Element, "primitives","");

            //Let the parser parse the file.
            Pf.ReadPrimitives(@in, rootXmlNode, XDoc);

            //Append the loaded data to the output.
            XDoc.AppendChild(rootXmlNode);

            DecryptedOutput += FormatXml(XDoc.OuterXml);
        }
    }
}
