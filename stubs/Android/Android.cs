// Stand-in for the Android device behind Unity's JNI bridge (AndroidJavaObject, AndroidJavaClass,
// AndroidJNIHelper): the activity com.unity3d.player.UnityPlayer.currentActivity records every call
// with its arguments in AndroidDevice, keeps setPreferenceString values for getPreferenceString and
// answers the other getters with plain values. A getter it does not have throws, as a missing Java
// method does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidCall
    {
        public string Method;
        public object[] Args;
    }

    /// <summary>The recorded device. Calls may come from any thread (Firebase continuations).</summary>
    public static class AndroidDevice
    {
        public static readonly List<AndroidCall> Calls = new List<AndroidCall>();

        private static readonly Dictionary<string, string> preferences = new Dictionary<string, string>();

        private static readonly string storagePath = Path.Combine(Path.GetTempPath(), "dalritro-device");

        /// <summary>The js strings passed to evaluateJS, in order.</summary>
        public static IEnumerable<string> EvaluatedJS()
        {
            lock (Calls)
            {
                return Calls.Where(c => c.Method == "evaluateJS").Select(c => (string) c.Args[0]).ToList();
            }
        }

        public static void Reset()
        {
            lock (Calls)
            {
                Calls.Clear();
                preferences.Clear();
            }
        }

        internal static object Call(string method, object[] args, bool wantsResult)
        {
            lock (Calls)
            {
                Calls.Add(new AndroidCall { Method = method, Args = args });
                switch (method)
                {
                    case "setPreferenceString":
                        preferences[(string) args[0]] = (string) args[1];
                        return null;
                    case "getPreferenceString":
                        return preferences.TryGetValue((string) args[0], out var value) ? value : null;
                    case "getInternalStoragePath":
                        return storagePath;
                    case "getLocales":
                        return "en,ru";
                    case "getFilteredImage":
                        return Path.Combine(storagePath, "filtered.jpg");
                    case "getAvatarImage":
                        return Path.Combine(storagePath, "avatar.jpg");
                }
            }

            if (wantsResult)
            {
                throw new Exception("java.lang.NoSuchMethodError: no method " + method + " on the activity");
            }

            return null;
        }
    }

    public class AndroidJavaObject
    {
        private readonly string _className;

        /// <summary>
        /// Only the class name is kept; unlike Unity, no Java object is created here.
        /// </summary>
        public AndroidJavaObject(string className)
        {
            _className = className;
        }

        /// <summary>
        /// The object's class name is ignored, so calls on any instance are recorded the same way
        /// on the one device; Unity calls the method on that Java object.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            AndroidDevice.Call(methodName, args, false);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T) AndroidDevice.Call(methodName, args, true);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidDevice.Call(_className + "." + methodName, args, false);
        }

        /// <summary>
        /// Only UnityPlayer.currentActivity is known here; any other static field throws, where
        /// Unity would read the real Java field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T) (object) new AndroidJavaObject("android.app.Activity");
            }

            throw new Exception("java.lang.NoSuchFieldError: " + _className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static class AndroidJNIHelper
    {
        public static bool debug;
    }
}
