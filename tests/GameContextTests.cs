using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using DALRITRO.Controller;
using DALRITRO.Main;
using Stubs.Server;
using Stubs.TileServer;
using UnityEngine;
using UnityEngine.Purchasing;
using UTNotifications;
using Xunit;

namespace Dalritro.Tests
{
    /// <summary>The game and tile server stand-ins on 127.0.0.1, and a fresh scene per test.</summary>
    public sealed class StandInServers : IDisposable
    {
        public readonly GameServer Game = GameServer.Start();
        public readonly TileServer Tiles = TileServer.Start();

        /// <summary>
        /// Resetting the notification Manager first keeps an earlier test's notifications out of
        /// this scene; portalHost defaults to the game server's URL.
        /// </summary>
        public GameContext Scene(string portalHost = null)
        {
            Manager.Reset();
            return Example.Scene.Build(portalHost ?? Game.Url, Tiles.Url);
        }

        public void Dispose()
        {
            Game.Stop();
            Tiles.Stop();
        }
    }

    /// <summary>The page's side of the web view: its calls into the client, and what it was asked.</summary>
    public static class Page
    {
        public static void Call(string method, params string[] args)
        {
            // The message is a JSON object with a method name and a string array, e.g.
            // {"method":"VerifyPhone","args":["facebook","+44","7700900123"]}.
            GameContext.i.CallFromJS(JsonSerializer.Serialize(new { method, args }));
        }

        public static bool Asked(string js)
        {
            // Runs the engine loop until some evaluated script contains js, returning what
            // RunUntil returns so the caller can assert it.
            return EngineLoop.RunUntil(() => AndroidDevice.EvaluatedJS().Contains(js));
        }
    }

    public class GameContextTests : IClassFixture<StandInServers>
    {
        private readonly StandInServers servers;

        public GameContextTests(StandInServers servers)
        {
            this.servers = servers;
        }

        [Fact]
        public void AwakeStartsTheClientWithTheWebViewShownOverTheMap()
        {
            var gc = servers.Scene();

            Assert.Equal(new[] { "initWebView", "showWebView" }, AndroidDevice.Calls.Select(c => c.Method).Take(2));
            Assert.Equal(servers.Game.Url, PlayerPrefs.GetString("portalHost"));
            Assert.Equal(Gen.FGameObjects.ProtocolVersion.ToString(), PlayerPrefs.GetString("protocolVersion"));
            Assert.True(gc.GetMapScreen().activeSelf);
            Assert.NotNull(MapFeaturesController.i);
            // Right after Awake the context reports the web view as not visible, even though
            // showWebView already went to the device.
            Assert.False(gc.IsWebViewVisible());
        }

        [Fact]
        public void PushTapOpensTheTowerOrChatInTheWebViewAndClearsTheNotifications()
        {
            servers.Scene();
            Page.Call("InitPushNotifications");
            var routes = new Dictionary<string, string>
            {
                { "AUCTION_BET_CHANGED", "openTower" }, { "AUCTION_WIN", "openTower" }, { "CHALLENGE_WIN", "openTower" },
                { "CHALLENGE_FINISH", "openTower" }, { "PRIVATE_TOWER_REGULAR_PAYMENT", "openTower" },
                { "CHAT_MESSAGE", "openChat" }
            };
            foreach (var route in routes)
            {
                // Each tap starts from the map screen, so the visibility check below shows that
                // the tap itself brought the web view up.
                Page.Call("ShowMap");
                var tap = Manager.Instance.Post(new Dictionary<string, string>
                    { { "event_type", route.Key }, { "object_id", "id-" + route.Key } });
                Manager.Instance.Click(tap);
                Assert.Equal("WebViewBridge." + route.Value + "('id-" + route.Key + "');", AndroidDevice.EvaluatedJS().Last());
                Assert.True(GameContext.i.IsWebViewVisible());
                Assert.Empty(Manager.Instance.Shown);
                Assert.Equal(0, Manager.Instance.Badge);
            }

            var unknown = Manager.Instance.Post(new Dictionary<string, string> { { "event_type", "NEWS" }, { "object_id", "x" } });
            // An event type with no route throws, and its notification stays the only one shown.
            Assert.Throws<SystemException>(() => Manager.Instance.Click(unknown));
            Assert.Single(Manager.Instance.Shown);
        }

        [Fact]
        public void PushRegistrationSendsLocaleAndOffsetAndAFullBanTellsThePage()
        {
            servers.Scene();
            Page.Call("ClientSettings.SetLocale", "ru");
            servers.Game.Data.fullBan = true;
            var zone = Environment.GetEnvironmentVariable("TZ");
            // Etc/GMT-3 uses the POSIX sign, so it means three hours ahead of UTC, and the
            // expected offset is 3 * 3600 = 10800 seconds. ClearCachedData makes
            // TimeZoneInfo.Local read TZ again.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT-3");
            TimeZoneInfo.ClearCachedData();
            try
            {
                Page.Call("InitPushNotifications");
                // Even after two calls there must be exactly one registration with locale ru, as
                // the Single below requires.
                Page.Call("InitPushNotifications");

                Assert.True(Page.Asked("WebViewBridge.onFullBan();"));
                Assert.True(GameContext.i.IsWebViewVisible());
                var device = Assert.Single(servers.Game.Calls(),
                    c => c.Key == "PushNotificationClientService.updatePushDevice" && (string) c.Value[2] == "ru").Value;
                // device[1] is compared with itself, so only the service, locale and offset are
                // really checked.
                Assert.Equal(new object[] { "FCM", device[1], "ru", 3 * 3600 }, device);
            }
            finally
            {
                // The fixture's server and the process environment outlive this test, so both are
                // restored even when an assertion fails.
                servers.Game.Data.fullBan = false;
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void PhoneVerifiedWithTheSentCodeAndRefusedWithAWrongOne()
        {
            Environment.SetEnvironmentVariable("DALRITRO_FIREBASE_TEST_CODE", "246810");
            servers.Scene();
            Page.Call("VerifyPhone", "Firebase", "+44", "7700900123");
            // "Firebase" comes back in lower case, with the country code and number joined.
            Assert.True(Page.Asked("WebViewBridge.enterSmsCode('firebase', '+447700900123');"));

            Page.Call("VerifyFirebaseSmsCode", "111111");
            Assert.True(Page.Asked("WebViewBridge.onInvalidVerificationCodeEntered();"));
            // A wrong code produces exactly these three scripts, in this order, as the last ones
            // evaluated.
            Assert.Equal(new[]
            {
                "WebViewBridge.showSimpleAlertWithMessageByKey('key.auth.invalid_code_entered', 'Invalid code entered', false);",
                "WebViewBridge.reEnterSmsCode();",
                "WebViewBridge.onInvalidVerificationCodeEntered();"
            }, AndroidDevice.EvaluatedJS().TakeLast(3));

            Page.Call("VerifyFirebaseSmsCode", "246810");
            Assert.True(EngineLoop.RunUntil(() => AndroidDevice.EvaluatedJS().Last().StartsWith("WebViewBridge.onPhoneVerifiedCallback('firebase', '")));
            // Verifying the same number again must give the page an identical callback script,
            // token included.
            var token = AndroidDevice.EvaluatedJS().Last();
            Page.Call("VerifyPhone", "firebase", "+44", "7700900123");
            Page.Call("VerifyFirebaseSmsCode", "246810");
            Assert.True(EngineLoop.RunUntil(() => AndroidDevice.EvaluatedJS().Count(js => js == token) == 2));
        }

        [Fact]
        public void PhoneVerifiedThroughFacebook()
        {
            var gc = servers.Scene();
            Page.Call("VerifyPhone", "facebook", "+44", "7700900123");
            // Facebook verification is handed to the device, and the token comes back through
            // OnPhoneVerifiedFacebookCallback.
            Assert.Equal("verifyThroughFacebook", AndroidDevice.Calls.Last().Method);

            gc.OnPhoneVerifiedFacebookCallback("fb-token");
            Assert.Equal("WebViewBridge.onPhoneVerifiedCallback('facebook', 'fb-token');", AndroidDevice.EvaluatedJS().Last());
        }

        [Fact]
        public void ShopOpensWithStorePricesAndOnlyAPaidPurchaseGoesThrough()
        {
            // The store's state is static in Purchaser, so the failing server comes first.
            servers.Scene("http://127.0.0.1:1/");
            // Nothing listens on port 1, so the shop cannot start and the page gets the
            // try-again-later alert.
            Page.Call("ShowWebView");
            Page.Call("InitializePurchaserAndOpenShop");
            Assert.True(Page.Asked("UILoading.hide(); WebViewBridge.showSimpleAlertWithMessageByKey(" +
                                   "'ServiceExceptionCause.TRY_AGAIN_LATER', 'Try again later', true);"));

            servers.Scene();
            // The price is set before the purchaser initialises; the product list then carries it
            // as "$1.49" and 1.49.
            UnityPurchasing.Prices["gold_100"] = 1.49m;
            Page.Call("InitializePurchaserAndOpenShop");
            Assert.True(Page.Asked("UILoading.hide(); WebViewBridge.openShopScreen();"));
            var products = AndroidDevice.EvaluatedJS().Single(js => js.StartsWith("WebViewBridge.updatePurchaseProducts("));
            Assert.Contains("{\"productId\":\"gold_100\",\"gold\":100,\"price\":\"$1.49\",\"localizedPrice\":1.49,\"currency\":\"USD\"}", products);

            Page.Call("Purchaser.BuyProduct", "gold_100");
            Assert.True(Page.Asked("WebViewBridge.onPurchaseFinished();"));

            // Store.Pay returns Pending. Once the store's pending queue has drained, the page has
            // been told twice that a purchase finished.
            Assert.Equal(PurchaseProcessingResult.Pending, UnityPurchasing.Store.Pay("gold_100"));
            Assert.True(EngineLoop.RunUntil(() => UnityPurchasing.Store.Pending.Count == 0));
            Assert.Equal(2, AndroidDevice.EvaluatedJS().Count(js => js == "WebViewBridge.onPurchaseFinished();"));
            // The server must see a generalPurchaseError and exactly one purchaseProduct call,
            // which carries the product id, local price and currency.
            Assert.True(EngineLoop.RunUntil(() => servers.Game.Calls().Any(c => c.Key == "PurchaseService.generalPurchaseError")));
            var bought = (Gen.FProduct) servers.Game.Calls().Single(c => c.Key == "PurchaseService.purchaseProduct").Value[0];
            Assert.Equal(("gold_100", 1.49, "USD"), (bought.productId, bought.localizedPrice, bought.currency));

            Page.Call("InitializePurchaserAndOpenShop");
            // Once initialised, the shop opens without the UILoading.hide() that came with the
            // first opening.
            Assert.Equal("WebViewBridge.openShopScreen();", AndroidDevice.EvaluatedJS().Last());
        }
    }
}
