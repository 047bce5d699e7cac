namespace net.dalnotro.ssg.util
{
    public static class M
    {
        /// <summary>
        /// Integer division rounded up, for a non-negative value and a positive divisor.
        /// </summary>
        public static int divideUp(int value, int divisor)
        {
            return (value + divisor - 1) / divisor;
        }

        public static int clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
