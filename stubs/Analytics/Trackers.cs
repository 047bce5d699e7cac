// Stand-in for the analytics SDKs behind DALRITRO.Analytics (AppsFlyer and Facebook): Init and
// OnProductPurchased log what they would report. The purchase result is the game's FPurchaseResult,
// taken as object (stubs do not see src) and reported with its public fields.
using System.Text.Json;
using UnityEngine.Purchasing;

namespace DALRITRO.Analytics
{
    public static class AppsFlyerTracker
    {
        public static void Init()
        {
            UnityEngine.Debug.Log("AppsFlyer: init");
        }

        public static void OnProductPurchased(string productId, object purchaseResult)
        {
            UnityEngine.Debug.Log("AppsFlyer: af_purchase " + productId + " " + TrackerJson.Of(purchaseResult));
        }
    }

    public static class FacebookTracker
    {
        public static void Init()
        {
            UnityEngine.Debug.Log("Facebook: init");
        }

        public static void OnProductPurchased(Product product, object purchaseResult)
        {
            UnityEngine.Debug.Log("Facebook: fb_mobile_purchase " + product.definition.id + " " +
                                  product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode + " " +
                                  TrackerJson.Of(purchaseResult));
        }
    }

    internal static class TrackerJson
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        internal static string Of(object value)
        {
            return value == null ? "null" : JsonSerializer.Serialize(value, value.GetType(), options);
        }
    }
}
