using DisplayInterfaces;

namespace Display2DControls
{
    /// <summary>
    /// Trend chart curve plug-in, registered by CurveFactory; it draws as a ContinuousCurve.
    /// </summary>
    [DisplayPlugin]
    public class TrendChart : ContinuousCurve
    {
    }

    /// <summary>
    /// Control chart curve plug-in, registered by CurveFactory; it draws as a ContinuousCurve.
    /// </summary>
    [DisplayPlugin]
    public class ControlChart : ContinuousCurve
    {
    }
}
