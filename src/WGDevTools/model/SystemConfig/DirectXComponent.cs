/*
 * DirectX versions plus two observable file lists, one per system folder. Only item changes
 * notify; replacing a list through its setter does not.
 */
using System.Collections.ObjectModel;

namespace WGDevTools.model.SystemConfig
{
    public class DirectXComponent
    {
        public string DirectXVersion { get; set; }

        public string DxDiagVersion { get; set; }

        /// <summary>
        /// The two 64-bit flags are independent and both default to false.
        /// </summary>
        public bool IsDxDiag64Bit { get; set; }

        public bool Is64BitOperatingSystem { get; set; }

        public ObservableCollection<DirectXFileInfo> System32Files { get; set; }

        public ObservableCollection<DirectXFileInfo> SysWOW64Files { get; set; }
    }
}
