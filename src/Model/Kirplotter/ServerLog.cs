/*
 * Plain holder of a server's IP address and name, plus a concurrent dictionary of IcmpPing entries
 * keyed by integer.
 */
using System.Collections.Concurrent;
using System.Runtime.Serialization.Json;

namespace TalnoNor.Model.Kirplotter
{
    public class ServerLog
    {
        public string ServerIP { get; set; }

        public string ServerName { get; set; }

        public ConcurrentDictionary<int, IcmpPing> PingsDictionary { get; set; }
    }
}
