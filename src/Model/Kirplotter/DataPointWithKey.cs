/*
 * A WinForms chart DataPoint with an extra integer PointKey; the constructor passes X and Y to the
 * base.
 */
using System.Windows.Forms.DataVisualization.Charting;

namespace TalnoNor.Model.Kirplotter
{
    /// <summary>
    /// Совмещение DataPoint и ключа
    /// </summary>
    public class DataPointWithKey : DataPoint
    {
        public int PointKey { get; set; }

        public DataPointWithKey(double xValue, double yValue) : base(xValue, yValue) { }
    }
}
