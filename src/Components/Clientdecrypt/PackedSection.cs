/*
 * Packed binary XML reader that rebuilds an XmlDocument tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace TalnoNor.Components.Clientdecrypt
{
    /// <summary>
    /// Reader of the engine's packed binary XML format.
    /// </summary>
    public class PackedSection
    {
        public static readonly int PackedHeader = 0x62A14E45;

        /// <summary>
        /// Read the tag names: null-terminated strings up to an empty one.
        /// </summary>
        /// <param name="reader">reader</param>
        /// <returns>Tag names by index</returns>
        public List<string> ReadDictionary(BinaryReader reader)
        {
            var dictionary = new List<string>();
            string entry;
            // The loop stops at the first empty string. A stream without one ends with an
            // EndOfStreamException from ReadByte.
            while ((entry = ReadString(reader)) != "")
                dictionary.Add(entry);
            return dictionary;
        }

        /// <summary>
        /// Read an element: child count, own data descriptor, child descriptors, then the data.
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="element">element to fill</param>
        /// <param name="xDoc">XmlDocument</param>
        /// <param name="dictionary">tag names</param>
        public void ReadElement(BinaryReader reader, XmlNode element, XmlDocument xDoc, List<string> dictionary)
        {
            // Both the child count and the name indexes are 16-bit. A name index missing from the
            // dictionary makes dictionary[...] throw.
            int count = reader.ReadInt16();
            int self = reader.ReadInt32();
            var names = new int[count];
            var descriptors = new int[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = reader.ReadInt16();
                descriptors[i] = reader.ReadInt32();
            }

            // Each descriptor holds the end offset of its data (low 28 bits) and the type (high 4 bits).
            int offset = ReadData(reader, element, xDoc, dictionary, 0, self);
            for (int i = 0; i < count; i++)
            {
                XmlNode child = xDoc.CreateElement(dictionary[names[i]]);
                // The offset moves from one call to the next. With self ending at 5 and children
                // ending at 9 and 12, the own data is 5 bytes and the children are 4 and 3 bytes.
                offset = ReadData(reader, child, xDoc, dictionary, offset, descriptors[i]);
                element.AppendChild(child);
            }
        }

        private int ReadData(BinaryReader reader, XmlNode element, XmlDocument xDoc, List<string> dictionary, int offset, int descriptor)
        {
            // The low 28 bits give the end of the data. Descriptor 0x1000000C, for example, ends
            // at 12 and has type 1, a string.
            int end = descriptor & 0x0FFFFFFF;
            int length = end - offset;
            switch ((descriptor >> 28) & 0xF)
            {
                case 0:
                    // A nested element reads its own counts and descriptors, so the length is not
                    // used here.
                    ReadElement(reader, element, xDoc, dictionary);
                    break;
                case 1:
                    element.InnerText = Encoding.UTF8.GetString(reader.ReadBytes(length));
                    break;
                case 2:
                    element.InnerText = ReadNumber(reader, length);
                    break;
                case 3:
                    // Each float takes 4 bytes, so a length of 16 gives four values.
                    var floats = new string[length / 4];
                    for (int i = 0; i < floats.Length; i++)
                        floats[i] = reader.ReadSingle().ToString(CultureInfo.InvariantCulture);
                    // Twelve floats become row0 to row3 with three values each. Any other count
                    // becomes one space-separated text.
                    if (floats.Length == 12)
                    {
                        // Twelve values are a matrix of four rows.
                        for (int i = 0; i < 4; i++)
                        {
                            XmlNode row = xDoc.CreateElement("row" + i);
                            row.InnerText = string.Join(" ", floats, i * 3, 3);
                            element.AppendChild(row);
                        }
                    }
                    else
                        element.InnerText = string.Join(" ", floats);
                    break;
                case 4:
                    // Only a single byte equal to 1 gives "true". A zero length reads nothing and
                    // gives "false".
                    element.InnerText = length == 1 && reader.ReadByte() == 1 ? "true" : "false";
                    break;
                case 5:
                case 6:
                    // Types 5 and 6 are kept as raw bytes and written as Base64 text.
                    element.InnerText = Convert.ToBase64String(reader.ReadBytes(length));
                    break;
                default:
                    throw new InvalidDataException("Unknown data type");
            }
            // The end is returned, not the position reached, so the next item's length is measured
            // from this end.
            return end;
        }

        /// <summary>
        /// The length selects the integer width, and BinaryReader reads it little-endian. A single
        /// byte 0xFF is signed and gives "-1".
        /// </summary>
        private static string ReadNumber(BinaryReader reader, int length)
        {
            switch (length)
            {
                case 0:
                    return "0";
                case 1:
                    return reader.ReadSByte().ToString();
                case 2:
                    return reader.ReadInt16().ToString();
                case 4:
                    return reader.ReadInt32().ToString();
                case 8:
                    return reader.ReadInt64().ToString();
                default:
                    throw new InvalidDataException("Unknown number length");
            }
        }

        /// <summary>
        /// Bytes are collected up to a zero byte and decoded as UTF-8. The zero byte is consumed
        /// but not kept.
        /// </summary>
        private static string ReadString(BinaryReader reader)
        {
            var bytes = new List<byte>();
            byte b;
            while ((b = reader.ReadByte()) != 0)
                bytes.Add(b);
            return Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
