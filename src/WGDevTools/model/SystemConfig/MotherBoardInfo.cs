/*
 * Four strings naming the board, all null until set.
 */
namespace WGDevTools.model.SystemConfig
{
    public class MotherBoardInfo
    {
        public string Manufacturer { get; set; }

        public string Product { get; set; }

        public string Version { get; set; }

        public string SerialNumber { get; set; }
    }
}
