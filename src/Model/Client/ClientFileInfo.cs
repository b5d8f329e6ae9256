/*
 * A serializable record of one client file's FilePath, FileHash, Http value and Size, with no
 * logic.
 */
using System;

namespace TalnoNor.Model.Client
{
    [Serializable]
    public class ClientFileInfo
    {
        public string FilePath { get; set; }

        public string FileHash { get; set; }

        public string Http { get; set; }

        public long Size { get; set; }
    }
}
