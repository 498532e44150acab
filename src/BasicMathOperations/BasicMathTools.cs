using System;

namespace BasicMathOperations
{
    public static class BasicMathTools
    {
        /// <summary>
        /// Splits a value into its integral and fractional parts, both with the sign of the value, as C's modf.
        /// </summary>
        /// <returns>The fractional part.</returns>
        public static double ModF(double Value, out double IntegralPart)
        {
            IntegralPart = Math.Truncate(Value);
            return Value - IntegralPart;
        }

        /// <summary>
        /// True if the two values differ by no more than the tolerance.
        /// </summary>
        public static bool Compare(double A, double B, double Tolerance)
        {
            return Math.Abs(A - B) <= Tolerance;
        }

        public static bool IsNanOrInfinity(double Value)
        {
            return double.IsNaN(Value) || double.IsInfinity(Value);
        }
    }
}
