using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using TalnoNor.Model.Client;

namespace TalnoNor.Manager
{
    /// <summary>
    /// Reads and writes zip archives over System.IO.Compression.
    /// </summary>
    public class ZipStorer : IDisposable
    {
        /// <summary>
        /// Deflate is the only member; AddFile always uses CompressionLevel.Optimal, whatever
        /// method is passed.
        /// </summary>
        public enum Compression
        {
            Deflate
        }

        public class ZipFileEntry
        {
            public string FilenameInZip { get; set; }
        }

        private ZipArchive _archive;

        /// <summary>
        /// Set only by Create; an archive from Open keeps the default token, which never cancels.
        /// </summary>
        private CancellationToken _cancelToken;

        /// <summary>
        /// Entry names are always written as UTF-8 when they need it.
        /// </summary>
        public bool EncodeUTF8 { get; set; }

        public static ZipStorer Open(string path, FileAccess access)
        {
            // Any access other than Read opens in Update mode, which allows reading and changing
            // entries.
            return new ZipStorer { _archive = ZipFile.Open(path, access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update) };
        }

        public static ZipStorer Create(string path, string comment, CancellationToken cancelToken)
        {
            return new ZipStorer { _archive = ZipFile.Open(path, ZipArchiveMode.Create), _cancelToken = cancelToken };
        }

        public List<ZipFileEntry> ReadCentralDir()
        {
            return _archive.Entries.Select(e => new ZipFileEntry { FilenameInZip = e.FullName }).ToList();
        }

        public bool ExtractFile(ZipFileEntry entry, Stream stream)
        {
            // GetEntry matches the exact name. On null nothing is written to the stream.
            var zipEntry = _archive.GetEntry(entry.FilenameInZip);
            if (zipEntry == null)
                return false;

            using (var entryStream = zipEntry.Open())
            {
                entryStream.CopyTo(stream);
            }

            return true;
        }

        /// <summary>
        /// Adds a file; the share of it written so far goes into progress.ProgressValue (0-100).
        /// </summary>
        public void AddFile(Compression method, string pathname, string filenameInZip, string comment, ViewParam progress)
        {
            using (var source = File.OpenRead(pathname))
            using (var target = _archive.CreateEntry(filenameInZip.Replace('\\', '/'), CompressionLevel.Optimal).Open())
            {
                var buffer = new byte[81920];
                int read;
                // Cancel stops between 80 KB chunks and leaves a partial entry in the archive.
                while (!_cancelToken.IsCancellationRequested && (read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    target.Write(buffer, 0, read);
                    if (progress != null && source.Length > 0)
                        progress.ProgressValue = source.Position * 100.0 / source.Length;
                }
            }
        }

        public void Dispose()
        {
            // Disposing writes the central directory; until then a created archive is incomplete.
            _archive?.Dispose();
        }
    }
}
