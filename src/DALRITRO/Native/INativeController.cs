/*
 * Declares the bridge through which game code reaches native platform features: Facebook sign-in,
 * sharing, image picking, location and permission prompts, settings screens, device identifiers,
 * string preferences, and a web view that can also run JavaScript.
 */
using UnityEngine;

using DALRITRO.Component;

namespace DALRITRO.Native
{
	public interface INativeController
	{
		void VerifyThroughFacebook();

		void ClearFacebookAuth();

		string GetInternalStoragePath();

		void ShareUrl(string msg, string url);

		void ShowImagePicker();

		/// <summary>
		/// Overload taking hash checking, avatar mode and two integer widths; ImagePickerCallback
		/// separately takes a WebViewBridge and a hash string.
		/// </summary>
		void ShowImagePicker(bool checkHash, bool forAvatar, int maxWidth, int avatarWidth);

		void ImagePickerCallback(WebViewBridge webViewBridge, string hash);

		void StartLocationService();

		void StopLocationService();

		void InitTranslations(string translationsJson);

		float GetStatusBarHeight();

		string GetIosIfa();

		string GetIosIfv();

		void RequestGpsPermission();

		void OpenAppSettings();

		void OpenAppGpsSettings();

		void OpenSystemGpsSettings();

		void SetDebugMode(bool debugMode);

		string GetAvailableLocales();

		void EvaluateJS(string js);

		void EvaluateBottomWebViewJS(string js);

		void SetPreferenceString(string key, string value);

		string GetPreferenceString(string key);

		void InitWebView();

		void ShowWebView();

		void HideWebView();
		void SetSystemBackgroundColor(string color);

		/// <summary>
		/// Integer position, size, rotation and duration arguments carry no units in this contract.
		/// </summary>
		void RefreshFeatureAttach(int x, int size);

		void RefreshFeatureDetach();

		void RefreshFeatureReset();

		void RefreshFeaturePosition(int y, int rotation);

		void RefreshFeatureHide(int duration);

		void SetPortal(string portal);
	}
}
