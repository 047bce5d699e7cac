/*
 * Runs as the app's central MonoBehaviour. Awake publishes itself through the static i and builds
 * the client settings, Android native controller, web view bridge and user client, then shows the
 * native web view and instantiates the map screen. Most public methods are entry points from the
 * native and web layers that forward to webViewBridge or NativeController, so they depend on Awake
 * having run first. Phone verification keeps the Firebase verification id in a field between the
 * code-sent callback and VerifyFirebaseSmsCode. The map and web view are swapped while a flag
 * tracks which one is visible.
 */
using System;
using System.Threading.Tasks;
using Firebase.Auth;
using GoMap.Scripts;
using DALRITRO.Analytics;
using DALRITRO.Client;
using DALRITRO.Component;
using DALRITRO.Controller;
using DALRITRO.Native;
using DALRITRO.Purchases;
using DALRITRO.Serializer;
using UnityEngine;
using Util;

namespace DALRITRO.Main
{
    public class GameContext : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake and read elsewhere, for example by Purchaser, to reach the user
        /// client, settings and bridge; it is null until Awake has run.
        /// </summary>
        public static GameContext i;
        private GameObject _mapScreen;
        public IUserClientSettings ClientSettings;

        //CLIENTS
        public UserClient userClient;

        //COMPONENTS
        public WebViewBridge webViewBridge;

        //NATIVE
        public INativeController NativeController;

        public int GpsLocationStaling = 30;

        public int MapUpdateInterval = 60000;

        private FirebaseAuth _auth;
        private string _firebaseVerificationId;
        public bool DevMode;

        public Purchaser Purchaser;

        public BalanceViewController MapGoldView;

        public string MapServerHost = "http://maps.game.example/";
        public string CdnUrl = "http://maps.game.example/";

        public int CdnVersion = 1;
        public int UsersMapAggregationDistanceMeters = 20;
        public int TowerVisibilityRangeMeters = 1000;
        public int UserVisibilityRangeMeters = 1000;

        private bool _pushNotificationsEnabled;

        /// <summary>
        /// Passed as the timeout argument to VerifyPhoneNumber; 120000 ms is two minutes.
        /// </summary>
        private uint phoneAuthTimeoutMs = 120000;
        public bool UserLoggedIn;

        /// <summary>
        /// Set true by ShowWebView and false by ShowMap and ShowMoveTowerMap; IsWebViewVisible
        /// reports it, and the shop failure alert passes it to the page.
        /// </summary>
        private bool _webViewVisible = false;

        /// <summary>
        /// Runs once before the first scene loads, so windowed mode and the portrait lock are in
        /// place before any scene object wakes; rotation to both portrait variants is turned off
        /// and the orientation is fixed.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void OnBeforeSceneLoadRuntimeMethod()
        {
            Screen.fullScreen = false;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.orientation = ScreenOrientation.Portrait;
        }

        public void Awake()
        {
            i = this;
            // Options must be initialised before its PortalHost is copied into the client
            // settings, and the settings are filled before UserClient is constructed with them.
            Options.Init();

            NativeController = new AndroidNativeController();

            ClientSettings = new UserClientSettingsImpl();
            ClientSettings.SetString("portalHost", Options.PortalHost);
            ClientSettings.SetString("protocolVersion",
                SerializerContext.PORTAL.protocolVersion.ToString());
            webViewBridge = new WebViewBridge();
            Util.SmartCoroutine.Setup(this);
            userClient = new UserClient(ClientSettings);


            _auth = FirebaseAuth.DefaultInstance;

            NativeController.InitWebView();
            NativeController.ShowWebView();

            _mapScreen = Instantiate((GameObject) Prefabs.screen.MapScreen);
            _mapScreen.SetActive(true);

            AppsFlyerTracker.Init();
            FacebookTracker.Init();
        }

        protected void Update()
        {
            // Reset every frame, so JNI helper debugging stays off even if something else turns it
            // on.
            AndroidJNIHelper.debug = false;
        }


        /// <summary>
        /// Guarded by _pushNotificationsEnabled so handlers are subscribed and the manager
        /// initialised once; a second call returns at once. The flag is set only after
        /// initialisation and the badge reset.
        /// </summary>
        public void InitPushNotifications()
        {
            if (_pushNotificationsEnabled)
            {
                return;
            }

            var notifManager = UTNotifications.Manager.Instance;
            // Handlers are attached before Initialize so they are already in place when the
            // manager starts raising events.
            notifManager.OnSendRegistrationId += SendRegistrationId;
            notifManager.OnNotificationClicked += HandlePushNotification;
            notifManager.Initialize(true, 0, false);
            notifManager.SetBadge(0);
            _pushNotificationsEnabled = true;
        }

        public void HideNotification(int notificationId)
        {
            UTNotifications.Manager.Instance.HideNotification(notificationId);
        }

        /// <summary>
        /// Sends the provider and registration id with the locale and the device's UTC offset in
        /// whole seconds, e.g. +03:00 gives 10800; the log shows the same offset in milliseconds.
        /// The server result goes to the bridge's ban check.
        /// </summary>
        protected void SendRegistrationId(string providerName, string registrationId)
        {
            Log.Info("Current offset ms = {0}", DateTimeOffset.Now.Offset.TotalMilliseconds);
            userClient.pushNotificationClientService.UpdatePushDevice(providerName, registrationId,
                    ClientSettings.GetLocale(), (int) DateTimeOffset.Now.Offset.TotalSeconds)
                .OnSuccess(result => { webViewBridge.checkUpdateForFullBan(result); });
        }

        /// <summary>
        /// Routes a tapped notification by event_type: the five tower-related types open the tower
        /// named by object_id and CHAT_MESSAGE opens the chat. Any other type throws, and then the
        /// badge reset and notification cancel below are skipped.
        /// </summary>
        protected void HandlePushNotification(UTNotifications.ReceivedNotification notification)
        {
            string eventType = notification.userData["event_type"];
            string objectId = notification.userData["object_id"];
            switch (eventType)
            {
                case "AUCTION_BET_CHANGED":
                case "AUCTION_WIN":
                case "CHALLENGE_WIN":
                case "CHALLENGE_FINISH":
                case "PRIVATE_TOWER_REGULAR_PAYMENT":
                    webViewBridge.OpenTower(objectId);
                    break;
                case "CHAT_MESSAGE":
                    webViewBridge.OpenChat(objectId);
                    break;
                default:
                    throw new SystemException("Unknown push notification event_type " + eventType);
            }

            UTNotifications.Manager.Instance.SetBadge(0);
            UTNotifications.Manager.Instance.CancelAllNotifications();
        }

        /// <summary>
        /// Matches the provider name ignoring case, so "Firebase" also selects Firebase, which gets
        /// the country code and number joined, e.g. "+1" and "5550100" give "+15550100". The
        /// Facebook path takes no number; any other provider is ignored without a callback.
        /// </summary>
        public void VerifyPhone(string provider, string countryCode, string number)
        {
            Log.Info("Verify through: {0}", provider);
            if (String.Equals("firebase", provider, StringComparison.OrdinalIgnoreCase))
            {
                VerifyThroughFirebase(countryCode + number);
            }
            else if (String.Equals("facebook", provider, StringComparison.OrdinalIgnoreCase))
            {
                NativeController.VerifyThroughFacebook();
            }
        }

        /// <summary>
        /// Uses three callbacks: automatic verification signs in straight away with the credential,
        /// failure is reported to the bridge, and code-sent stores the verification id and asks the
        /// page for the SMS code. Both sign-in paths end in HandleFirebaseSigninResult.
        /// </summary>
        public void VerifyThroughFirebase(string number)
        {
            var firebasePhoneProvider = PhoneAuthProvider.GetInstance(_auth);

            firebasePhoneProvider.VerifyPhoneNumber(number, phoneAuthTimeoutMs, null,
                credential =>
                {
                    _auth.SignInWithCredentialAsync(credential)
                        .ContinueWith(HandleFirebaseSigninResult);
                },
                errorMessage =>
                {
                    Log.Info("Firebase verification failed " + errorMessage);
                    OnPhoneVerifierFailed("firebase", errorMessage);
                }, (id, token) =>
                {
                    Log.Info("Firebase oncodeSent verification id:" + id);
                    _firebaseVerificationId = id;
                    webViewBridge.EnterSmsCode("firebase", number);
                });
        }

        public void LogInfo(string msg)
        {
            Log.Info(msg);
        }

        /// <summary>
        /// Depends on the code-sent callback having stored _firebaseVerificationId; the credential
        /// pairs that id with the code the user typed.
        /// </summary>
        public void VerifyFirebaseSmsCode(string code)
        {
            Log.Info("Firebase verifySMSCode verification id: {0}", _firebaseVerificationId);

            var firebasePhoneAuthProvider = PhoneAuthProvider.GetInstance(_auth);

            var credential =
                firebasePhoneAuthProvider.GetCredential(_firebaseVerificationId, code);
            _auth.SignInWithCredentialAsync(credential)
                .ContinueWith(HandleFirebaseSigninResult);
        }

        /// <summary>
        /// Handles the sign-in task from both the automatic and the manual path: a fault is checked
        /// for the invalid-code message, a cancellation is reported as a failure, and success hands
        /// the user id to the page.
        /// </summary>
        private void HandleFirebaseSigninResult(Task<FirebaseUser> authTask)
        {
            if (authTask.IsFaulted)
            {
                Log.Info("Firebase failed to SignInWithCredentials : " + authTask.Exception);

                bool specificExceptionOccurred = false;

                if (authTask.Exception.InnerExceptions.Count > 0)
                {
                    foreach (var innerException in authTask.Exception.InnerExceptions)
                    {
                        const string VERIFICATION_CODE_ERROR =
                            "The sms verification code used to create the phone auth credential is invalid";
                        // The invalid-code case is found by searching each inner exception's text
                        // for the message, ignoring case; each matching exception triggers the
                        // invalid-code UI once.
                        if (innerException.ToString().IndexOf(VERIFICATION_CODE_ERROR,
                                StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            specificExceptionOccurred = true;
                            OnInvalidVerificationCodeEntered();
                        }
                    }

                    // Only when inner exceptions exist and none matched is the whole exception
                    // text reported as a general failure.
                    if (!specificExceptionOccurred)
                    {
                        OnPhoneVerifierFailed("firebase", authTask.Exception.ToString());
                    }
                }
            }
            else if (authTask.IsCanceled)
            {
                OnPhoneVerifierFailed("firebase", "Firebase sign-in was cancelled");
            }
            else
            {
                Log.Info("Firebase verification succeed");
                FirebaseUser newUser = authTask.Result;
                var token = newUser.UserId;
                // The Firebase session ends right after the user id is read, so that id, passed as
                // the token, is all that sign-in carries on.
                _auth.SignOut();
                webViewBridge.OnPhoneVerifiedCallback("firebase", token);
            }
        }

        public void OnPhoneVerifiedFacebookCallback(string token)
        {
            webViewBridge.OnPhoneVerifiedCallback("facebook", token);
        }

        public void OnPhoneVerifierFailed(string provider, string error)
        {
            webViewBridge.OnPhoneVerifierFailed(provider, error);
        }

        public void OnInvalidVerificationCodeEntered()
        {
            webViewBridge.ShowSimpleAlertWithMessageByKey("key.auth.invalid_code_entered", "Invalid code entered");
            webViewBridge.ReEnterSmsCode();
            webViewBridge.OnInvalidVerificationCodeEntered();
        }

        public void SetWebViewLoadingViewVisible(string boolValueStr)
        {
            webViewBridge.SetLoadingViewVisible(boolValueStr);
        }

        public void OnAdvertisingIdLoaded(string advertisingId)
        {
            // Unlike the other forwarding methods, this one tolerates being called while the
            // bridge is not set.
            if (webViewBridge != null)
                webViewBridge.OnAdvertisingIdLoaded(advertisingId);
        }

        public void CheckHashCallback(string hash)
        {
            webViewBridge.CheckImageHash(hash);
        }

        public void ImagePickerCallback(string hash)
        {
            NativeController.ImagePickerCallback(webViewBridge, hash);
        }


        public void CallFromJS(string message)
        {
            // Messages sent from the page's JavaScript enter here and are handed to the bridge for
            // dispatch.
            webViewBridge.Proccess(message);
        }

        public void EvaluateJS(string js)
        {
            NativeController.EvaluateJS(js);
        }

        public bool IsLocationServiceRunning()
        {
            return Input.location.status == LocationServiceStatus.Running;
        }

        /// <summary>
        /// Does nothing unless Unity's location service is Stopped, so repeated map openings do not
        /// restart it. Unity's service always starts here; the native one is skipped when DevMode
        /// is on and the settings allow moving the map by touch.
        /// </summary>
        void StartLocationService()
        {
            if (Input.location.status == LocationServiceStatus.Stopped)
            {
                Input.location.Start();
                if (DevMode && ClientSettings.IsDevTouchMoveMap())
                {
                    return;
                }

                NativeController.StartLocationService();
            }
        }

        public void ShowMap()
        {
            StartLocationService();
            _webViewVisible = false;
            NativeController.HideWebView();
            MapFeaturesController.i.ForceFeaturesUpdate();
        }

        public void ShowMoveTowerMap(string towerId, double latitudeInitial, double longitudeInitial, int movePrice,
            int moveRadiusMeters)
        {
            StartLocationService();
            _webViewVisible = false;
            // Unlike ShowMap, the map is set up for the tower move before the web view is hidden.
            MapFeaturesController.i.ForceMoveTowerMapUpdate(towerId, latitudeInitial, longitudeInitial, movePrice,
                moveRadiusMeters);
            NativeController.HideWebView();
        }

        public GameObject GetMapScreen()
        {
            return _mapScreen;
        }

        public void ShowWebView()
        {
            _webViewVisible = true;
            NativeController.ShowWebView();
        }

        public bool IsWebViewVisible()
        {
            return _webViewVisible;
        }

        public void OnInitFinished()
        {
        }

        /// <summary>
        /// IsInitialized is static and checks store state held in static fields, so it can be asked
        /// before this field holds an instance. If the store is not ready, a loading view shows
        /// while a new Purchaser is built, purchases are fetched and the store is initialised; only
        /// then are products sent to the page and the shop opened.
        /// </summary>
        public void InitializePurchaserAndOpenShop()
        {
            if (Purchaser.IsInitialized())
            {
                EvaluateJS("WebViewBridge.openShopScreen();");
                return;
            }

            EvaluateJS("UILoading.show();");
            Purchaser = new Purchaser();
            userClient.purchaseService.GetAllPurchases().OnSuccess(purchaseItems =>
            {
                Purchaser.Initialize(purchaseItems, collection =>
                {
                    webViewBridge.UpdatePurchaseProducts(purchaseItems, collection);
                    EvaluateJS("UILoading.hide(); WebViewBridge.openShopScreen();");
                });
            }).OnFail(error =>
            {
                Log.Error("Purchaser initializer failed: " + error);
                // The visibility flag is lowercased so it reads as a JavaScript boolean, e.g.
                // False becomes false.
                EvaluateJS("UILoading.hide(); WebViewBridge.showSimpleAlertWithMessageByKey('ServiceExceptionCause.TRY_AGAIN_LATER', 'Try again later', " +
                           IsWebViewVisible().ToString().ToLower() + ");");
            });
        }
    }

    /// <summary>
    /// Static holders for prefab assets named by path; Awake instantiates screen.MapScreen through
    /// a cast to GameObject.
    /// </summary>
    public class Prefabs
    {
        public static PrefabScreens screen = new PrefabScreens();
        public static Interfaces ui = new Interfaces();
    }

    public class PrefabScreens
    {
        public readonly GameObjectAsset MapScreen = new GameObjectAsset("Screens/MapView");
    }

    public class Interfaces
    {
        public GameObjectAsset loadingDialog = new GameObjectAsset("UI/LoadingDialog");
        public GameObjectAsset toastDialog = new GameObjectAsset("UI/ToastDialog");
    }
}
