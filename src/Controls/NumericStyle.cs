/*
 * Ways to show a numeric value: placeholder states without a value, then formats named by unit and
 * decimal places.
 */
namespace TalnoNor.Controls
{
    public enum NumericStyle
    {
        Unknown,
        Loading,
        Empty,
        Default,
        AbsoluteValue_0_DecimalPlaces,
        AbsoluteValue_1_DecimalPlaces,
        AbsoluteValue_2_DecimalPlaces,
        Percentage_1_DecimalPlaces,
        Percentage_2_DecimalPlaces,
        RPM_0_DecimalPlaces,
        MHz_0_DecimalPlaces,
        DegreeCentigrade_1_DecimalPlaces,
        Memory_0_DecimalPlaces
    }
}
