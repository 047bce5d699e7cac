/*
 * Implements INativeController for Android by calling methods of the current Unity activity
 * through JNI and passing arguments straight through. Bridged calls catch any exception and log
 * it, so a Java or JNI failure never reaches the caller; getters then fall back to
 * Application.persistentDataPath, the default locale or null. The iOS identifiers return empty
 * strings and the status bar height 0, while the background colour and refresh-feature members do
 * nothing. The activity is looked up again on every call rather than cached.
 */
using System;
using UnityEngine;

namespace DALRITRO.Native
{
    /// <summary>
    /// Holds no state; GameContext creates one in Awake and reaches it through the interface.
    /// </summary>
    public class AndroidNativeController : INativeController
    {
        public AndroidNativeController()
        {
        }


        /// <summary>
        /// Forwards the URL to the activity's loginWithFacebook; as with every bridged call here, a
        /// failure is only logged, so the caller gets no sign that the native side was not reached.
        /// </summary>
        public void loginWithFacebook(string url)
        {
            try
            {
                this.GetActivity().Call("loginWithFacebook", url);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        public void hideFacebookLoginView()
        {
            try
            {
                this.GetActivity().Call("hideFacebookLogin");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }


        /// <summary>
        /// Explicit interface implementations like this one are reachable only through an
        /// INativeController reference, which is how GameContext holds it.
        /// </summary>
        void INativeController.VerifyThroughFacebook()
        {
            try
            {
                this.GetActivity().Call("verifyThroughFacebook");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }


        void INativeController.ClearFacebookAuth()
        {
            try
            {
                this.GetActivity().Call("clearFacebookAuth");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        /// <summary>
        /// Falls back to Unity's persistent data path when the activity call fails, so callers
        /// still get a directory.
        /// </summary>
        String INativeController.GetInternalStoragePath()
        {
            try
            {
                // Call<String> converts the returned Java string to a managed string.
                return this.GetActivity().Call<String>("getInternalStoragePath");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
                return Application.persistentDataPath;
            }
        }

        void INativeController.RequestGpsPermission()
        {
            try
            {
                this.GetActivity().Call("requestGpsPermission");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        public void InitReceiveSms()
        {
            try
            {
                this.GetActivity().Call("initReceiveSms");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.OpenSystemGpsSettings()
        {
            try
            {
                this.GetActivity().Call("openSystemGpsSettings");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.OpenAppGpsSettings()
        {
            try
            {
                this.GetActivity().Call("openAppGpsSettings");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.OpenAppSettings()
        {
            try
            {
                this.GetActivity().Call("openAppSettings");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.ShareUrl(string msg, string url)
        {
            try
            {
                this.GetActivity().Call("shareUrl", msg, url);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.ShowImagePicker()
        {
            try
            {
                // This parameterless overload calls openImageEditor on the activity, not
                // pickImage.
                this.GetActivity().Call("openImageEditor");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        /// <summary>
        /// The four values go to pickImage in this order, so the Java method must take two booleans
        /// then two ints to be found through JNI.
        /// </summary>
        void INativeController.ShowImagePicker(bool checkHash, bool forAvatar, int maxWidth, int avatarWidth)
        {
            try
            {
                this.GetActivity().Call("pickImage", checkHash, forAvatar, maxWidth, avatarWidth);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.ImagePickerCallback(DALRITRO.Component.WebViewBridge webViewBridge, string hash)
        {
            try
            {
                AndroidJavaObject activity = this.GetActivity();
                webViewBridge.ImagePickerCallback("file://" + activity.Call<string>("getFilteredImage"),
                    "file://" + activity.Call<string>("getAvatarImage"), hash);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        /// <summary>
        /// GameContext reaches this only when Unity's location service was stopped and dev
        /// touch-move is off.
        /// </summary>
        void INativeController.StartLocationService()
        {
            try
            {
                this.GetActivity().Call("startLocationService");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.StopLocationService()
        {
            try
            {
                this.GetActivity().Call("stopLocationService");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.InitTranslations(String translationsJson)
        {
            try
            {
                this.GetActivity().Call("initTranslations", translationsJson);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.SetDebugMode(bool debugMode)
        {
            try
            {
                this.GetActivity().Call("setDebugMode", debugMode);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        /// <summary>
        /// Returns an empty string without touching the activity.
        /// </summary>
        String INativeController.GetIosIfa()
        {
            return String.Empty;
        }

        String INativeController.GetIosIfv()
        {
            return String.Empty;
        }

        // The status bar height is laid out by the iOS side only, like the identifiers above.
        float INativeController.GetStatusBarHeight()
        {
            return 0;
        }

        /// <summary>
        /// Returns whatever getLocales produces; if the call fails, the default locale constant is
        /// used instead.
        /// </summary>
        String INativeController.GetAvailableLocales()
        {
            try
            {
                return this.GetActivity().Call<String>("getLocales");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
                return DALRITRO.Component.I18N.Locales.DEFAULT_LOCALE;
            }
        }

        /// <summary>
        /// Runs script in the main web view; GameContext.EvaluateJS and the shop flow send their
        /// JavaScript through here.
        /// </summary>
        void INativeController.EvaluateJS(string js)
        {
            try
            {
                this.GetActivity().Call("evaluateJS", js);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        /// <summary>
        /// Same as EvaluateJS but aimed at the activity's bottom web view.
        /// </summary>
        void INativeController.EvaluateBottomWebViewJS(string js)
        {
            try
            {
                this.GetActivity().Call("evaluateBottomWebViewJS", js);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.SetPreferenceString(string key, string value)
        {
            try
            {
                this.GetActivity().Call("setPreferenceString", key, value);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        /// <summary>
        /// Returns null when the activity call fails, so callers must handle a null value.
        /// </summary>
        string INativeController.GetPreferenceString(string key)
        {
            try
            {
                return this.GetActivity().Call<string>("getPreferenceString", key);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
                return null;
            }
        }

        void INativeController.InitWebView()
        {
            try
            {
                this.GetActivity().Call("initWebView");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.ShowWebView()
        {
            try
            {
                this.GetActivity().Call("showWebView");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.HideWebView()
        {
            try
            {
                this.GetActivity().Call("hideWebView");
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        /// <summary>
        /// Empty on Android, as are the RefreshFeature members below; calls return at once with no
        /// effect.
        /// </summary>
        void INativeController.SetSystemBackgroundColor(string color)
        {
        }

        void INativeController.RefreshFeatureAttach(int x, int size)
        {
        }

        void INativeController.RefreshFeatureDetach()
        {
        }

        void INativeController.RefreshFeatureReset()
        {
        }

        void INativeController.RefreshFeaturePosition(int y, int rotation)
        {
        }

        void INativeController.RefreshFeatureHide(int duration)
        {
        }

        /// <summary>
        /// Builds a new UnityPlayer class handle and reads its static currentActivity on each call,
        /// so every bridged method targets whichever activity is current at that moment.
        /// </summary>
        private AndroidJavaObject GetActivity()
        {
            return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        }

        /// <summary>
        /// The static WebView method enables remote debugging for every WebView in the app process,
        /// not for one instance.
        /// </summary>
        private void SetWebContentsDebuggingEnabled()
        {
            try
            {
                var webView = new AndroidJavaClass("android.webkit.WebView");
                webView.CallStatic("setWebContentsDebuggingEnabled", true);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }

        void INativeController.SetPortal(string portal)
        {
            try
            {
                GetActivity().Call("setPortal", portal);
            }
            catch (Exception e)
            {
                Util.Log.Error(e);
            }
        }
    }
}
