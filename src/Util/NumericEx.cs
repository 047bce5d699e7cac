/*
 * Approximate-equality extensions for float, double and nullable double.
 */
using UnityEngine.Assertions.Comparers;
namespace Util
{
    public static class NumericEx
    {
        private const double doubleEpsilon = 1e-10;
        public static bool Equal(this float value1, float value2)
        {

            // Uses Unity's default FloatComparer tolerance.
            return FloatComparer.s_ComparerWithDefaultTolerance.Equals(value1, value2);
        }
        public static bool Equal(this double value1, double value2)
        {

            // Absolute tolerance of 1e-10: 0.1 + 0.2 and 0.3 differ by about 5.6e-17 and compare
            // equal, and large values are held to the same absolute gap.
            return System.Math.Abs(value1 - value2) <= doubleEpsilon;
        }
        public static bool Equal(this double? value1, double? value2)
        {
            // Two nulls are equal; one null and one value are not.
            if (value1 == null || value2 == null)
            {
                return value1 == null && value2 == null;
            }

            return value1.Value.Equal(value2.Value);

        }
    }
}
