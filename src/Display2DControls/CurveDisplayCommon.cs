/*
 * Holds a shared test of whether a point lies inside a curve's display limits.
 */
using System;
using DisplayInterfaces;

namespace Display2DControls
{
    public static class CurveDisplayCommon
    {
        /// <summary>
        /// Returns false for a NaN coordinate or when GetLimits reports no limits. Bounds are
        /// inclusive, so with limits 0 to 10, both x = 0 and x = 10 pass.
        /// </summary>
        public static bool InDisplayLimits(ICurveDisplayInterface curve, double x, double y) {
            if (Double.IsNaN(x) || Double.IsNaN(y)) {
                return false;
            }
            Double minX;
            Double maxX;
            Double minY;
            Double maxY;
            if (!curve.GetLimits(out minX, out maxX, out maxY, out minY)) {
                return false;
            }
            if (x < minX || x > maxX) {
                return false;
            }
            if (y < minY || y > maxY) {
                return false;
            }
            return true;
        }
    }
}
