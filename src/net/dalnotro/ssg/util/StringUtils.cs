/*
 * Lower-case static wrappers that pass their arguments unchanged to String.IsNullOrWhiteSpace and
 * String.Format, keeping those methods' results and exceptions.
 */
namespace net.dalnotro.ssg.util
{
    using System;

    public static class StringUtils
    {
        public static bool isNullOrWhiteSpace(string str)
        {
            return String.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// Fills {0}-style placeholders, as String.Format does.
        /// </summary>
        public static string format(string pattern, params object[] args)
        {
            return String.Format(pattern, args);
        }
    }
}
