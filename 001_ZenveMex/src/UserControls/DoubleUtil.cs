/*
 * Compares doubles with a tolerance that grows with the size of the operands.
 */
using System;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// Comparisons of doubles that treat values within a rounding error as equal.
    /// </summary>
    internal static class DoubleUtil
    {
        const double Epsilon = 2.2204460492503131e-016;

        public static bool AreClose(double a, double b)
        {
            if (a == b)
                return true;
            // For example, a and b near 1e6 give a tolerance of about (2e6 + 10) × 2.2e-16 ≈
            // 4.4e-10, and values near zero give about 2.2e-15.
            double eps = (Math.Abs(a) + Math.Abs(b) + 10.0) * Epsilon;
            double d = a - b;
            return -eps < d && eps > d;
        }

        public static bool GreaterThanOrClose(double a, double b)
        {
            return a > b || AreClose(a, b);
        }

        public static bool LessThanOrClose(double a, double b)
        {
            return a < b || AreClose(a, b);
        }
    }
}
