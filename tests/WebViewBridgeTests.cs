/*
 * Checks the bridge between the web page and native code inside a scene built by the class
 * fixture. Page.Call sends a call by name with string arguments, which must be converted to the
 * parameter types and routed to GameContext methods, to members such as ClientSettings, or to the
 * native controller. Names that cannot be reached are logged as errors. In the other direction,
 * the JavaScript sent to the page is checked for escaping and culture-independent numbers, and
 * full-ban detection and loading-view flags are checked through the recorded script.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DALRITRO.Main;
using Gen;
using UnityEngine;
using UTNotifications;
using Xunit;

namespace Dalritro.Tests
{
    /// <summary>
    /// IClassFixture gives all tests in the class one shared fixture, so the scene and the recorded
    /// device calls persist between tests, and assertions read only the latest entries.
    /// </summary>
    public class WebViewBridgeTests : IClassFixture<StandInServers>
    {
        private readonly GameContext gc;

        public WebViewBridgeTests(StandInServers servers)
        {
            gc = servers.Scene();
        }

        [Fact]
        public void PageCallsReachMethodsWithConvertedArgumentsAndFields()
        {
            Page.Call("InitPushNotifications");
            Manager.Instance.Post(new Dictionary<string, string>());
            Manager.Instance.Post(new Dictionary<string, string>());
            // Two posts give ids 1 and 2, and hiding "1" must leave only id 2 shown.
            Page.Call("HideNotification", "1");
            Assert.Equal(2, Manager.Instance.Shown.Single().id);

            // The string "true" is converted to a bool, and a dotted name reaches a method of the
            // object behind the ClientSettings member.
            Page.Call("UserLoggedIn", "true");
            Page.Call("ClientSettings.SetToken", "tok");
            Assert.True(gc.UserLoggedIn);
            Assert.Equal("tok", gc.ClientSettings.GetToken());
        }

        [Fact]
        public void PageCallsReachTheNativeControllersInterfaceAndClassMembers()
        {
            // The string arguments reach the device as a bool, a bool and two ints, under the
            // native method name pickImage.
            Page.Call("NativeController.ShowImagePicker", "true", "false", "1024", "256");
            var picker = AndroidDevice.Calls.Last();
            Assert.Equal("pickImage", picker.Method);
            Assert.Equal(new object[] { true, false, 1024, 256 }, picker.Args);

            // The page may also call the native interface by its own method name, not only by the
            // class's.
            Page.Call("NativeController.loginWithFacebook", "https://login.example");
            Assert.Equal("loginWithFacebook", AndroidDevice.Calls.Last().Method);
        }

        [Fact]
        public void UnknownOrUnreachableNamesAreLoggedAsErrors()
        {
            var errors = new List<string>();
            Application.LogCallback onLog = (text, trace, type) =>
            {
                if (type == LogType.Error) errors.Add(text);
            };
            Application.logMessageReceived += onLog;
            try
            {
                // Each of the four calls must log an error: an unknown name, an unknown method on
                // a known member, a dotted name the bridge does not reach, and a known method
                // given an extra argument.
                Page.Call("NoSuchMethod");
                Page.Call("ClientSettings.NoSuchMethod", "x");
                Page.Call("Purchaser.BuyProduct", "gold_100");
                Page.Call("ShowMap", "unexpected argument");
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }

            Assert.Equal(4, errors.Count(e => e.StartsWith("WebViewBridge: unknown call from the page")));
        }

        [Fact]
        public void TextSentToThePageIsEscapedAndNumbersAreInvariant()
        {
            gc.webViewBridge.OnPhoneVerifierFailed("firebase", "it's C:\\tmp\n\"quoted\"\u2028</script>");
            Assert.Equal("WebViewBridge.onPhoneVerifierFailed('firebase', 'it\\'s C:\\\\tmp\\u000a\"quoted\"\\u2028</script>');",
                AndroidDevice.EvaluatedJS().Last());

            var culture = CultureInfo.CurrentCulture;
            // Under a culture that writes a decimal comma, the numbers sent to the page must still
            // use a point.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                gc.webViewBridge.MovePrivateTower("t1", 55.75, 37.5, 55.7512, -0.25, 300);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Assert.Equal("WebViewBridge.movePrivateTower('t1', 55.75, 37.5, 55.7512, -0.25, 300);", AndroidDevice.EvaluatedJS().Last());
            // Moving a tower also shows the web view.
            Assert.Equal("showWebView", AndroidDevice.Calls.Last().Method);
            Assert.True(gc.IsWebViewVisible());
        }

        [Fact]
        public void OnlyAFullBanStopsAnUpdateAndLoadingViewFollowsTheFlag()
        {
            // Only an update holding a ban item with fullBan set returns true and sends onFullBan.
            // No items, an empty list or a partial ban return false and send nothing.
            Assert.False(gc.webViewBridge.checkUpdateForFullBan(new FUpdate()));
            Assert.False(gc.webViewBridge.checkUpdateForFullBan(new FUpdate { items = new List<FBaseItemUpdate>() }));
            Assert.False(gc.webViewBridge.checkUpdateForFullBan(new FUpdate
                { items = new List<FBaseItemUpdate> { new FUpdateFUUID(), new FBanUpdate { fullBan = false } } }));
            Assert.DoesNotContain(AndroidDevice.EvaluatedJS(), js => js.Contains("onFullBan"));
            Assert.True(gc.webViewBridge.checkUpdateForFullBan(new FUpdate
                { items = new List<FBaseItemUpdate> { new FUpdateFUUID(), new FBanUpdate { fullBan = true } } }));
            Assert.Equal("WebViewBridge.onFullBan();", AndroidDevice.EvaluatedJS().Last());

            // The string flag selects between the show and hide script calls, in the order given.
            gc.SetWebViewLoadingViewVisible("true");
            gc.SetWebViewLoadingViewVisible("false");
            Assert.Equal(new[] { "UILoading.show();", "UILoading.hide();" }, AndroidDevice.EvaluatedJS().TakeLast(2));
        }
    }
}
