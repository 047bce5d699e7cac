using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using DALRITRO.Main;
using Gen;
using UnityEngine.Purchasing;
using Util;

namespace DALRITRO.Component
{
    /// <summary>
    /// Both ways between the client and the page in the web view: calls to the page go through the
    /// native controller's EvaluateJS as "WebViewBridge.lowerCamelName(args);", the page's calls
    /// arrive in Proccess.
    /// </summary>
    public class WebViewBridge
    {
        // The screens the map opens live in the web view, which is hidden while the map is up.
        public void OpenTower(string towerId)
        {
            CallPage("openTower", towerId);
            GameContext.i.ShowWebView();
        }

        public void OpenUser(string userId)
        {
            CallPage("openUser", userId);
            GameContext.i.ShowWebView();
        }

        public void OpenAggregatedUsers(string userIds)
        {
            CallPage("openAggregatedUsers", userIds);
            GameContext.i.ShowWebView();
        }

        public void OpenPrivateTowerMoveTab(string towerId)
        {
            CallPage("openPrivateTowerMoveTab", towerId);
            GameContext.i.ShowWebView();
        }

        public void MovePrivateTower(string towerId, double centerLatitude, double centerLongitude,
            double towerLatitude, double towerLongitude, int movePrice)
        {
            CallPage("movePrivateTower", towerId, centerLatitude, centerLongitude, towerLatitude, towerLongitude,
                movePrice);
            GameContext.i.ShowWebView();
        }

        public void OpenChat(string chatId)
        {
            CallPage("openChat", chatId);
            GameContext.i.ShowWebView();
        }

        public void EnterSmsCode(string provider, string phoneNumber)
        {
            CallPage("enterSmsCode", provider, phoneNumber);
        }

        public void OnPhoneVerifiedCallback(string provider, string token)
        {
            CallPage("onPhoneVerifiedCallback", provider, token);
        }

        public void OnPhoneVerifierFailed(string provider, string error)
        {
            CallPage("onPhoneVerifierFailed", provider, error);
        }

        public void ShowSimpleAlertWithMessageByKey(string key, string defaultText)
        {
            CallPage("showSimpleAlertWithMessageByKey", key, defaultText, GameContext.i.IsWebViewVisible());
        }

        public void ReEnterSmsCode()
        {
            CallPage("reEnterSmsCode");
        }

        public void OnInvalidVerificationCodeEntered()
        {
            CallPage("onInvalidVerificationCodeEntered");
        }

        public void OnAdvertisingIdLoaded(string advertisingId)
        {
            CallPage("onAdvertisingIdLoaded", advertisingId);
        }

        public void CheckImageHash(string hash)
        {
            CallPage("checkImageHash", hash);
        }

        public void ImagePickerCallback(string filteredImage, string avatarImage, string hash)
        {
            CallPage("imagePickerCallback", filteredImage, avatarImage, hash);
        }

        /// <summary>
        /// Sends the server's items that the store sells, each with the store's price, as a JSON
        /// array: [{"productId":..,"gold":..,"price":"$0.99","localizedPrice":0.99,"currency":"USD"}].
        /// </summary>
        public void UpdatePurchaseProducts(FPurchaseItems purchaseItems, ProductCollection products)
        {
            var items = new List<Dictionary<string, object>>();
            foreach (var item in purchaseItems.purchaseItems)
            {
                var product = products.WithID(item.productId);
                if (product == null)
                {
                    continue;
                }

                items.Add(new Dictionary<string, object>
                {
                    {"productId", item.productId},
                    {"gold", item.gold},
                    {"price", product.metadata.localizedPriceString},
                    {"localizedPrice", product.metadata.localizedPrice},
                    {"currency", product.metadata.isoCurrencyCode}
                });
            }

            // The default encoder escapes quotes, <, > and non-ASCII, so the JSON is safe inline.
            GameContext.i.EvaluateJS("WebViewBridge.updatePurchaseProducts(" + JsonSerializer.Serialize(items) + ");");
        }

        public void OnPurchaseFinished()
        {
            CallPage("onPurchaseFinished");
        }

        public void SetLoadingViewVisible(string boolValueStr)
        {
            GameContext.i.EvaluateJS(bool.Parse(boolValueStr) ? "UILoading.show();" : "UILoading.hide();");
        }

        /// <summary>
        /// True when the update holds a full ban, after telling the page and showing the web view.
        /// </summary>
        public bool checkUpdateForFullBan(FUpdate update)
        {
            if (update == null || update.items == null)
            {
                return false;
            }

            foreach (var item in update.items)
            {
                var ban = item as FBanUpdate;
                if (ban != null && ban.fullBan)
                {
                    CallPage("onFullBan");
                    GameContext.i.ShowWebView();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A call from the page, as JSON: {"method":"ShowMap","args":[]} reaches the public member
        /// ShowMap of GameContext, {"method":"ClientSettings.SetToken","args":["tok"]} the public
        /// member SetToken of the object in GameContext's public field ClientSettings, or of the field's
        /// declared type (NativeController's INativeController members). The args are
        /// JSON strings (or null), converted to the parameter types: a method is chosen by name and
        /// argument count, a field is assigned its one argument. Anything else is logged as an error.
        /// </summary>
        public void Proccess(string message)
        {
            using (var json = JsonDocument.Parse(message))
            {
                var name = json.RootElement.GetProperty("method").GetString();
                var args = json.RootElement.TryGetProperty("args", out var list)
                    ? list.EnumerateArray().Select(e => e.GetString()).ToArray()
                    : new string[0];
                var flags = BindingFlags.Public | BindingFlags.Instance;

                object target = GameContext.i;
                var declared = typeof(GameContext);
                var dot = name.LastIndexOf('.');
                if (dot >= 0)
                {
                    var holder = typeof(GameContext).GetField(name.Substring(0, dot), flags);
                    target = holder?.GetValue(target);
                    declared = holder?.FieldType;
                }

                var memberName = name.Substring(dot + 1);
                if (target != null)
                {
                    // The field's declared type as well, for members its class implements explicitly.
                    var method = target.GetType().GetMethods(flags).Concat(declared.GetMethods(flags))
                        .FirstOrDefault(m => m.Name == memberName && m.GetParameters().Length == args.Length);
                    if (method != null)
                    {
                        var parameters = method.GetParameters();
                        method.Invoke(target, args.Select((a, k) => FromText(a, parameters[k].ParameterType)).ToArray());
                        return;
                    }

                    var field = target.GetType().GetField(memberName, flags);
                    if (field != null && args.Length == 1)
                    {
                        field.SetValue(target, FromText(args[0], field.FieldType));
                        return;
                    }
                }

                Log.Error("WebViewBridge: unknown call from the page: {0}", message);
            }
        }

        private static object FromText(string text, Type type)
        {
            return text == null ? null : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static void CallPage(string function, params object[] args)
        {
            GameContext.i.EvaluateJS("WebViewBridge." + function + "(" + string.Join(", ", args.Select(ToJs)) + ");");
        }

        private static string ToJs(object value)
        {
            if (value == null)
            {
                return "null";
            }

            if (value is bool)
            {
                return (bool) value ? "true" : "false";
            }

            if (!(value is string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            // A single-quoted literal: backslash and quote escaped, every control and line
            // separator character as \uXXXX, so any text stays one string.
            var sb = new StringBuilder("'");
            foreach (var c in (string) value)
            {
                if (c == '\\' || c == '\'')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c < ' ' || c == '\u007f' || c == '\u2028' || c == '\u2029')
                {
                    sb.Append("\\u").Append(((int) c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.Append('\'').ToString();
        }
    }
}
