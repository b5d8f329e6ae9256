/*
 * Holds four plain numeric properties, Minimum, Maximum, Size and Position, each set to zero by
 * the constructor.
 */
namespace TalnoNor.Model.Kirplotter
{
    public class AxisScale
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Size { get; set; }
        public double Position { get; set; }

        public AxisScale()
        {
            Minimum = 0;
            Maximum = 0;
            Size = 0;
            Position = 0;
        }
    }
}
