/*
 * Shared serialization and parsing helpers: JSON through DataContractJsonSerializer, XML through
 * XmlSerializer and XmlDocument, and gzip streams, plus small string utilities. Most methods catch
 * every exception and return a fallback (null, default, an empty string or the input object), so
 * callers must check results instead of relying on exceptions. The XML readers pass through
 * GetAttributeValueFromXmlDocument or GetNodeValueFromXmlDocument after loading a file, a URI or a
 * gzip stream. DeserializeGzipXMLFile is the only method here that lets exceptions escape.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace TalnoNor.Manager
{
    public static class Serialize
    {
        /// <summary>
        /// Invalid or mismatched JSON returns null, because T is constrained to a class.
        /// </summary>
        public static T DeserializeJson<T>(string strData) where T : class
        {
            try
            {
                using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(strData)))
                    return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(memoryStream);
            }
            catch (Exception)
            {
            }

            return default(T);
        }

        public static T DeserializeJson<T>(byte[] data) where T : class
        {
            try
            {
                using (MemoryStream memoryStream = new MemoryStream(data))
                    return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(memoryStream);
            }
            catch (Exception)
            {
            }

            return default(T);
        }

        /// <summary>
        /// Returns null on any serialization failure, so a null result means failure rather than a
        /// serialized null.
        /// </summary>
        public static string SerializeJsonToString<T>(T t)
        {
            try
            {
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(T));
                MemoryStream memoryStream = new MemoryStream();
                dataContractJsonSerializer.WriteObject(memoryStream, t);
                // The output bytes are decoded as UTF-8, the encoding DataContractJsonSerializer
                // writes by default.
                string @string = Encoding.UTF8.GetString(memoryStream.ToArray());
                memoryStream.Close();

                return @string;
            }
            catch (Exception) { }
            return null;
        }

        public static byte[] SerializeJsonToByte<T>(T t)
        {
            try
            {
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(T));
                MemoryStream memoryStream = new MemoryStream();
                dataContractJsonSerializer.WriteObject(memoryStream, t);
                byte[] array = memoryStream.ToArray();
                memoryStream.Close();
                return array;
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// This is an extension method, so it can be called as
        /// xmlString.DeserializeFromXmlString&lt;T&gt;(). A parse failure or a type mismatch gives
        /// null.
        /// </summary>
        public static T DeserializeFromXmlString<T>(this string xmlString) where T : class
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                using (TextReader textReader = new StringReader(xmlString))
                    return (T)xmlSerializer.Deserialize(textReader);
            }
            catch (Exception)
            {
            }

            return default(T);
        }

        /// <summary>
        /// File.CreateText truncates an existing file before serializing. If serialization then
        /// throws, the error is swallowed and the file can be left empty or partial.
        /// </summary>
        public static void SerializeXMLToFile<T>(T dataForXml, string filePath)
        {
            try
            {
                using (TextWriter textWriter = File.CreateText(filePath))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    xmlSerializer.Serialize(textWriter, dataForXml);
                }
            }
            catch (Exception) { }
        }

        public static string GetAttributeValueFromXmlFile(string xmlFilePath, string xPath, string attributeName)
        {
            try
            {
                if (File.Exists(xmlFilePath) == true)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    using XmlTextReader xmlTextReader = new XmlTextReader(xmlFilePath);
                    // With namespace processing off, prefixed names are read as plain names, so
                    // XPath can match them without a namespace manager. A null resolver stops
                    // external resources from being fetched.
                    xmlTextReader.Namespaces = false; //отключает проверку пространств имен
                    xmlTextReader.XmlResolver = null;
                    xmlDocument.Load(xmlTextReader);

                    return GetAttributeValueFromXmlDocument(xmlDocument, xPath, attributeName);
                }
            }
            catch (Exception) { }
            return null;
        }

        public static string GetNodeValueFromXmlFile(string xmlFilePath, string xPath)
        {
            try
            {
                if (File.Exists(xmlFilePath) == true)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // Unlike the attribute reader, this loads with namespace processing on, so
                    // prefixed elements need namespace-aware XPath.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(xmlFilePath);

                    return GetNodeValueFromXmlDocument(xmlDocument, xPath);
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// The URI is read by XmlReader, so it can be a local path or a remote address. Any load
        /// failure returns null.
        /// </summary>
        public static string GetAttributeValueFromXmlUri(string xmlUri, string xPath, string attributeName)
        {
            try
            {
                using XmlReader xmlReader = XmlReader.Create(xmlUri);

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(xmlReader);

                return GetAttributeValueFromXmlDocument(xmlDocument, xPath, attributeName);
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// This works like GetAttributeValueFromXmlFile, except that the file is gzip-compressed XML
        /// and is unpacked in memory as it is read.
        /// </summary>
        public static string GetAttributeValueFromGzipFile(string gzipFilePath, string xPath, string attributeName)
        {
            try
            {
                if (File.Exists(gzipFilePath) == true)
                {
                    using (FileStream origStream = new FileStream(gzipFilePath, FileMode.Open, FileAccess.Read))
                        using (GZipStream decompZippedStream = new GZipStream(origStream, CompressionMode.Decompress))
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            XmlTextReader xmlTextReader = new XmlTextReader(decompZippedStream);
                            xmlTextReader.Namespaces = false; //отключает проверку пространств имен
                            xmlTextReader.XmlResolver = null;
                            xmlDocument.Load(xmlTextReader);

                            return GetAttributeValueFromXmlDocument(xmlDocument, xPath, attributeName);
                        }
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Reads the decompressed XML the same way as GetAttributeValueFromGzipFile, but returns
        /// the inner text of the node rather than an attribute.
        /// </summary>
        public static string GetNodeValueFromGzipFile(string gzipFilePath, string xPath)
        {
            try
            {
                if (File.Exists(gzipFilePath) == true)
                {
                    using (FileStream origStream = new FileStream(gzipFilePath, FileMode.Open, FileAccess.Read))
                        using (GZipStream decompZippedStream = new GZipStream(origStream, CompressionMode.Decompress))
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            XmlTextReader xmlTextReader = new XmlTextReader(decompZippedStream);
                            xmlTextReader.Namespaces = false; //отключает проверку пространств имен
                            xmlTextReader.XmlResolver = null;
                            xmlDocument.Load(xmlTextReader);

                            return GetNodeValueFromXmlDocument(xmlDocument, xPath);
                        }
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// The XPath is evaluated from the root element. Relative paths therefore start there,
        /// while GetAttributeValueFromXmlDocument evaluates from the document node. InnerText joins
        /// the text of all descendants.
        /// </summary>
        public static string GetNodeValueFromXmlDocument(XmlDocument document, string xPath)
        {
            if (document == null)
                return null;

            XmlElement xRoot = document.DocumentElement;
            if (xRoot == null)
                return null;

            XmlNode xNode = xRoot.SelectSingleNode(xPath);
            return xNode?.InnerText;
        }

        public static string GetAttributeValueFromXmlDocument(XmlDocument document, string xPath, string attributeName)
        {
            // A missing attribute name returns null before any XPath runs. A node that exists
            // without the attribute also gives null, through the null-conditional.
            if (document == null || string.IsNullOrEmpty(attributeName) == true)
                return null;

            XmlElement xRoot = document.DocumentElement;
            if (xRoot == null)
                return null;

            XmlNode xNode = document.SelectSingleNode(xPath);
            return xNode?.Attributes[attributeName]?.Value;
        }

        /// <summary>
        /// There is no try block, so a corrupt gzip stream or XML that does not match T throws to
        /// the caller. Only a missing file returns default(T).
        /// </summary>
        public static T DeserializeGzipXMLFile<T>(string gzipFilePath)
        {
            if (!File.Exists(gzipFilePath))
            {
                return default(T);
            }
            using (FileStream origStream = new FileStream(gzipFilePath, FileMode.Open, FileAccess.Read))
            using (GZipStream decompZippedStream = new GZipStream(origStream, CompressionMode.Decompress))
            {
                XmlTextReader reader = new XmlTextReader(decompZippedStream);
                reader.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Failure returns an empty string rather than null, so an empty result cannot be told
        /// apart from a compressed empty text.
        /// </summary>
        public static string DeserializeGzipToString(byte[] data)
        {
            try
            {
                using (MemoryStream origStream = new MemoryStream(data))
                    using (GZipStream decompZippedStream = new GZipStream(origStream, CompressionMode.Decompress))
                        using (MemoryStream outputStream = new MemoryStream())
                        {
                            decompZippedStream.CopyTo(outputStream);
                            return Encoding.UTF8.GetString(outputStream.ToArray());
                        }
            }
            catch (Exception) { }

            return string.Empty;
        }

        /// <summary>
        /// Returns the text strictly between the first starttext at or after position and the next
        /// finishtext. For example, ("a[xy]b", "[", "]", 0) gives "xy". If either marker is
        /// missing, the result is an empty string.
        /// </summary>
        public static string SearchText(string str, string starttext, string finishtext, int position)
        {
            try
            {
                // When finishtext is not found, end is -1 and Substring throws for the negative
                // length. The catch turns that into the empty string. Searching for finishtext
                // starts after starttext, so equal markers like ("a|x|b", "|", "|", 0) give "x".
                int begin = str.IndexOf(starttext, position);
                if (begin < 0) return string.Empty;
                int end = str.IndexOf(finishtext, begin + starttext.Length);

                return str.Substring(begin + starttext.Length, end - begin - starttext.Length);
            }
            catch (Exception) { }

            return string.Empty;
        }

        /// <summary>
        /// Returns the first argument that contains param, with every occurrence of param removed.
        /// For example, args ["-a", "-mode=fast"] with "-mode=" give "fast". No match or a null
        /// list gives an empty string.
        /// </summary>
        public static string GetCommandLineValue(IEnumerable<string> commandLineArgs, string param)
        {
            try
            {
                foreach (string str in commandLineArgs)
                {
                    if (str.Contains(param) == true)
                        return str.Replace(param, string.Empty);
                }
            }
            catch (Exception) { }

            return string.Empty;
        }

        public static T DeepClone<T>(T obj)
        {
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Uses the runtime type of obj, so derived types are cloned as themselves. A
                    // null obj makes GetType throw, and the catch returns that null.
                    DataContractSerializer dataContractSerializer = new DataContractSerializer(obj.GetType());
                    dataContractSerializer.WriteObject(memoryStream, obj);
                    memoryStream.Position = 0;
                    return (T)dataContractSerializer.ReadObject(memoryStream);
                }
            }
            catch (Exception) { }

            // On failure the original reference is returned, so the caller may get the same object
            // instead of a copy.
            return obj;
        }

        /// <summary>
        /// For ("abc\n", "X") the result is "-[X]-\nabc\n[-----------]\n" with Environment.NewLine
        /// as the line break. If the log does not end with a line break, the closing marker follows
        /// it on the same line.
        /// </summary>
        public static string WrapLogTo(string log, string name)
        {
            string completeLog = string.Empty;
            try
            {
                completeLog += string.Format("-[{0}]-", name) + Environment.NewLine;
                completeLog += log;
                completeLog += "[-----------]" + Environment.NewLine;
            }
            catch (Exception) { }

            return completeLog;
        }
    }
}
