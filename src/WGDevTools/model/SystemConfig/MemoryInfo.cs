/*
 * Installed modules list plus a separately stored total, which is not computed from the list.
 */
using System.Collections.ObjectModel;

namespace WGDevTools.model.SystemConfig
{
    public class MemoryInfo
    {
        public ObservableCollection<PhysicalMemory> PhysicalMemoryList { get; set; }

        public long TotalRamMemory { get; set; }
    }
}
