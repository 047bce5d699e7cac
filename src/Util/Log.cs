/*
 * Wraps UnityEngine.Debug with leveled logging and can copy every Unity log message to a file.
 * Info, Warn and Error apply string.Format only when arguments are given; the Mobile variants work
 * the same way but print nothing inside the editor. After EnableLoggingInFile, LogHandler receives
 * each message Unity logs, from these methods or from anywhere else, and appends it to the file.
 */
using UnityEngine;
using System;
using System.IO;

namespace Util
{
    public class Log
    {
        /// <summary>
        /// Gates Trace and TraceMobile; because it is true, Trace always prints.
        /// </summary>
        private static readonly bool TraceEnabled = true;

        private static StreamWriter logFile;

        public static void Trace(string msg)
        {
            if (TraceEnabled)
            {
                UnityEngine.Debug.Log(msg);
            }
        }

        public static void Info(string msg, params object[] args)
        {
            // Without arguments the message is passed unchanged, so braces in it need no escaping.
            string s = args.Length > 0 ? string.Format(msg, args) : msg;
            UnityEngine.Debug.Log(s);
        }

        public static void Warn(string msg, params object[] args)
        {
            string s = args.Length > 0 ? string.Format(msg, args) : msg;
            UnityEngine.Debug.LogWarning(s);
        }

        public static void Error(string msg, params object[] args)
        {
            string s = args.Length > 0 ? string.Format(msg, args) : msg;
            UnityEngine.Debug.LogError(s);
        }

        public static void Error(Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
        }

        public static void TraceMobile(string msg)
        {
            if (TraceEnabled && !Application.isEditor)
            {
                UnityEngine.Debug.Log(msg);
            }
        }

        public static void InfoMobile(string msg, params object[] args)
        {
            if (!Application.isEditor)
            {
                string s = args.Length > 0 ? string.Format(msg, args) : msg;
                UnityEngine.Debug.Log(s);
            }
        }

        public static void WarnMobile(string msg, params object[] args)
        {
            if (!Application.isEditor)
            {
                // Unlike the other methods, this one calls string.Format even with no arguments,
                // so braces in msg must be escaped.
                string s = string.Format(msg, args);
                UnityEngine.Debug.LogWarning(s);
            }
        }

        public static void ErrorMobile(string msg)
        {
            if (!Application.isEditor)
            {
                UnityEngine.Debug.LogError(msg);
            }
        }

        /// <summary>
        /// Opens the file in append mode with AutoFlush so that each line is flushed as it is
        /// written. It then sets which log types carry stack traces (none for errors and warnings,
        /// script frames for plain logs, full traces for exceptions) and subscribes LogHandler.
        /// </summary>
        public static void EnableLoggingInFile(string filePath)
        {
            logFile = new StreamWriter(filePath, true)
            {
                AutoFlush = true
            };
            Application.SetStackTraceLogType(LogType.Error, StackTraceLogType.None);
            Application.SetStackTraceLogType(LogType.Warning, StackTraceLogType.None);
            Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.ScriptOnly);
            Application.SetStackTraceLogType(LogType.Exception, StackTraceLogType.Full);
            Application.logMessageReceived += LogHandler;
        }


        /// <summary>
        /// Writes one line per message: the timestamp, " | ", the log type, ": " and the text,
        /// followed by the stack trace on the next lines when Unity supplies one. Does nothing
        /// until a file has been opened.
        /// </summary>
        private static void LogHandler(string logString, string stackTrace, LogType type)
        {
            if (logFile == null)
            {
                return;
            }
            logFile.WriteLine("{0:yyyy-MM-dd HH:mm:ss} | {1}: {2}{3}",
                DateTime.Now, type, logString, string.IsNullOrEmpty(stackTrace) ? string.Empty : "\n" + stackTrace);
        }
    }
}
