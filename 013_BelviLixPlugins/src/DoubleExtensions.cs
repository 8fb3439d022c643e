using System;

namespace BelviLix.Plugins
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// True when the two values differ by no more than the tolerance.
        /// </summary>
        public static bool IsApproximatelyEqualTo(this double value, double other, double tolerance)
        {
            return Math.Abs(value - other) <= tolerance;
        }
    }
}
