using DataVectorInterfaces;

namespace DataVectorResources
{
    /// <summary>
    /// The default axis titles for each axis unit, used where an axis has no unit text of its own.
    /// </summary>
    public static class DataVectorStrings
    {
        public static string GetShortAxisTitle(AxisTypes AxisType)
        {
            switch (AxisType)
            {
                case AxisTypes.TIME:
                    return "t";
                case AxisTypes.AMPLITUDE:
                    return "A";
                default:
                    return "";
            }
        }

        public static string GetLongAxisTitle(AxisTypes AxisType)
        {
            switch (AxisType)
            {
                case AxisTypes.TIME:
                    return "Time";
                case AxisTypes.AMPLITUDE:
                    return "Amplitude";
                default:
                    return "";
            }
        }
    }
}
