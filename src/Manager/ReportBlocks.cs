using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace TalnoNor.Manager
{
    /// <summary>
    /// Named parts of a report field for the Reports tab: a name and its text.
    /// </summary>
    public static class ReportBlocks
    {
        /// <summary>
        /// Splits a field written as "-[name]-" lines, each followed by its text and a closing
        /// "[-----------]" or "-----------" line (FileManager.ReadLogsFromDirectory, crash and
        /// network logs). Closing lines are dropped; text before the first name is not shown.
        /// </summary>
        public static List<KeyValuePair<string, string>> Split(string text)
        {
            var blocks = new List<KeyValuePair<string, string>>();
            string name = null;
            var block = new StringBuilder();
            // the empty name at the end closes the last block
            using (StringReader reader = new StringReader((text ?? string.Empty) + Environment.NewLine + "-[]-"))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("-[") && line.EndsWith("]-"))
                    {
                        if (name != null)
                            blocks.Add(new KeyValuePair<string, string>(name, block.ToString().TrimEnd('\r', '\n')));
                        name = line.Substring(2, line.Length - 4);
                        block.Clear();
                    }
                    else if (line != "[-----------]" && line != "-----------")
                    {
                        block.AppendLine(line);
                    }
                }
            }

            return blocks;
        }

        /// <summary>
        /// Dumps by name, each with the text of its crash file (same name, .crash; code page 1251).
        /// </summary>
        public static List<KeyValuePair<string, string>> Dumps(Dictionary<string, byte[]> dumps, Dictionary<string, byte[]> crashes)
        {
            return (dumps?.Keys ?? Enumerable.Empty<string>()).Select(dump => new KeyValuePair<string, string>(dump,
                crashes != null && crashes.TryGetValue(Path.ChangeExtension(dump, ".crash"), out var crash) ? Encoding.GetEncoding(1251).GetString(crash) : string.Empty)).ToList();
        }

        /// <summary>
        /// Archives by name, each with the names of its entries; a damaged archive has no text.
        /// </summary>
        public static List<KeyValuePair<string, string>> ZipEntries(Dictionary<string, byte[]> zips)
        {
            return (zips ?? new Dictionary<string, byte[]>()).Select(zip => new KeyValuePair<string, string>(zip.Key, EntryNames(zip.Value))).ToList();
        }

        private static string EntryNames(byte[] zip)
        {
            try
            {
                using (var archive = new ZipArchive(new MemoryStream(zip)))
                    return string.Join(Environment.NewLine, archive.Entries.Select(e => e.FullName));
            }
            catch (Exception) { }

            return string.Empty;
        }
    }
}
