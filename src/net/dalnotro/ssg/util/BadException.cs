/*
 * Provides an exception type plus static helpers that throw it. The die overloads never return
 * normally; their BadException return type lets callers write throw die(...) so the compiler
 * treats that branch as ending there. The dieIf, dieIfNull and assertNotNull guards throw only
 * when their condition holds and otherwise do nothing.
 */
namespace net.dalnotro.ssg.util
{
    using System;

    [Serializable]
    public class BadException : Exception
    {
        public BadException()
        {
        }

        public BadException(string message) : base(message)
        {
        }

        public BadException(string message, Exception cause) : base(message, cause)
        {
        }

        /// <summary>
        /// A null cause gives a null message; otherwise the cause's ToString() text becomes the
        /// message.
        /// </summary>
        public BadException(Exception cause) : base(cause == null ? null : cause.ToString(), cause)
        {
        }
        public static BadException die(string message)
        {
            throw new BadException(message);
        }

        public static BadException die(string message, params object[] args)
        {
            throw new BadException(StringUtils.format(message, args));
        }

        public static BadException die(string message, Exception cause)
        {
            throw new BadException(message, cause);
        }

        public static BadException die(Exception cause, string message, params object[] args)
        {
            throw new BadException(StringUtils.format(message, args), cause);
        }

        public static BadException die(Exception cause)
        {
            throw new BadException(cause);
        }

        /// <summary>
        /// Here pattern becomes the message as is, with no formatting applied.
        /// </summary>
        public static void dieIf(bool die, string pattern)
        {
            if (die)
            {
                throw BadException.die(pattern);
            }
        }

        public static void dieIf(bool die, string pattern, params object[] args)
        {
            if (die)
            {
                throw BadException.die(pattern, args);
            }
        }

        public static void dieIfNull(object @object, string pattern, params object[] args)
        {
            if (@object == null)
            {
                throw die(pattern, args);
            }
        }

        public static void assertNotNull(object @object, string argName)
        {
            if (@object == null)
            {
                throw die("{0} is null", argName);
            }
        }

        /// <summary>
        /// The sense is inverted: a non-null message means failure and becomes the exception text,
        /// while null means pass.
        /// </summary>
        public static void dieIf(string message)
        {
            if (message != null)
            {
                throw die(message);
            }
        }
    }
}
