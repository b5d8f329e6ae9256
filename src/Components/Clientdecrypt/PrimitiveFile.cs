/*
 * Turns the entry table at the end of a packed file into XML elements. The last four bytes give
 * the table's size, and the table sits just before them. Each table entry is read as a size, a
 * name length and the name. It is appended under the given element as a primitive with that id, a
 * position and a length. Positions start at offset 4 and advance by each size, rounded up to
 * four-byte steps.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows.Forms;
using System.Xml;

namespace TalnoNor.Components.Clientdecrypt
{
    /// <summary>
    /// Primitive.xml class.
    /// </summary>
    public class PrimitiveFile
    {
        /// <summary>
        /// Open primitive file.
        /// </summary>        
        /// <param name="reader">reader</param>
        /// <param name="element">element</param>
        /// <param name="xDoc">XmlDocument</param>
        public void ReadPrimitives(BinaryReader reader, XmlNode element, XmlDocument xDoc)
        {
            int fileLength = (int)reader.BaseStream.Length;
            // The seek is relative to the current position, so only a reader starting at position
            // 0 lands on the trailing Int32.
            reader.BaseStream.Position = reader.BaseStream.Position + fileLength - 4;
            int countList = reader.ReadInt32();
            // The table fills the countList bytes before the trailer: with a 100-byte file and a
            // count of 20 it starts at offset 76.
            int list = fileLength - (countList + 4);
            reader.BaseStream.Position = list;
            long lastOffset = 4;
            while (list < fileLength - 4)
            {
                int sizeFile = 0;
                int lenName = 0;
                // Zero bytes before the value are skipped. On the first nonzero byte the reader
                // steps back one, so that byte becomes the first byte of the Int32.
                for (int i = 0; i < fileLength - reader.BaseStream.Position; i++)
                {
                    byte readByte = reader.ReadByte();
                    if (readByte != 0)
                    {
                        reader.BaseStream.Position = reader.BaseStream.Position - 1;
                        sizeFile = reader.ReadInt32();
                        break;
                    }
                }

                for (int i = 0; i < fileLength - reader.BaseStream.Position; i++)
                {
                    byte readByte = reader.ReadByte();
                    if (readByte != 0)
                    {
                        reader.BaseStream.Position = reader.BaseStream.Position - 1;
                        lenName = reader.ReadInt32();
                        break;
                    }
                }

                // The name is read as lenName characters straight after the name-length value.
                string name = new string(reader.ReadChars(lenName), 0, lenName);
                XmlNode xmlElement = xDoc.CreateElement("primitive");
                XmlAttribute xmlAttribute = xDoc.CreateAttribute("id");
                xmlAttribute.InnerText = name;
                if(xmlElement.Attributes != null)
                {
                    xmlElement.Attributes.Append(xmlAttribute);
                }
                
                XmlNode xmlElementoffset = xDoc.CreateElement("position");
                xmlElementoffset.InnerText = Convert.ToString(lastOffset);

                XmlNode xmlElementlen = xDoc.CreateElement("length");
                xmlElementlen.InnerText = Convert.ToString(sizeFile);

                // Because + binds tighter than &, this adds the size and rounds up to a multiple
                // of four. From 4 with a size of 10, 17 & -4 gives 16 for the next entry.
                lastOffset = lastOffset + sizeFile + 3 & -4;
                xmlElement.AppendChild(xmlElementoffset);
                xmlElement.AppendChild(xmlElementlen);
                // The loop ends once this reaches the start of the 4-byte trailer.
                list = (int)reader.BaseStream.Position;
                element.AppendChild(xmlElement);
            }
        }
    }
}
