/*
 * Sends form POST requests to Options.PortalHost through a single static instance and hands the
 * decoded response to a callback. Init must run before Post, and SmartCoroutine.Setup must already
 * have supplied a ticker, because Post starts DoPost as a global coroutine. Failures are only
 * logged, and onSuccess is not called for them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Util
{
    public class HTTP
    {
        public static HTTP i;

        public HTTP()
        {

        }

        public static void Init()
        {
            i = new HTTP();
        }

        public static void Post<T>(String path, Action<WWWForm> cofigurer, Action<T> onSuccess)
        {
            SmartCoroutine.StartGlobal(i.DoPost<T>(path, cofigurer, onSuccess));
        }

        /// <summary>
        /// Waits for the request, then takes one of three outcomes: a network error, an HTTP error
        /// status, or success. On success, a string T receives the raw body, and any other T is
        /// parsed from JSON with JsonUtility.
        /// </summary>
        public IEnumerator DoPost<T>(String path, Action<WWWForm> cofigurer, Action<T> onSuccess)
        {
            var form = new WWWForm();
            cofigurer(form);
            var request = UnityWebRequest.Post(Options.PortalHost + path, form);
            yield return request.Send();
            var result = request.downloadHandler.text;
            if (request.isNetworkError)
            {
                fail("Failed to connect to " + Options.PortalHost + ".\nIs server running?");
            }
            else if (isCodeError(request.responseCode))
            {
                // Uses the body text when present, then the request error, then a message with the
                // status code.
                fail(result ?? request.error ?? "Response code " + request.responseCode);
            }
            else
            {
                Log.Info("Result: " + result);
                if (typeof(T) == (result.GetType()))
                {
                    onSuccess((T)(object)result);
                }
                else
                {
                    var response = JsonUtility.FromJson<T>(result);
                    onSuccess(response);
                }
            }
            request.Dispose();
        }

        private static void fail(string message)
        {
            Log.Error("An error has occured.\n" + message);
        }

        /// <summary>
        /// Any status of 400 or above counts as an error; 3xx and all other codes below 400 take
        /// the success path.
        /// </summary>
        private static bool isCodeError(long code)
        {
            return (code >= 400);
        }
    }
}
