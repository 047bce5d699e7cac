using System;
using Gen;
using DALRITRO.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using Util;

namespace DALRITRO.Purchases
{
    public class Purchaser : IStoreListener
    {
        private static IStoreController storeController; // The Unity Purchasing system.
        private static IExtensionProvider storeExtensionProvider; // The store-specific Purchasing subsystems.
        private Action<ProductCollection> _onInit;

        private bool _initInProgress;
        private bool _operationInProgress;

        public Purchaser()
        {
        }

        public void Initialize(FPurchaseItems purchaseItems, Action<ProductCollection> onInit)
        {
            if (IsInitialized() || InitInProgress())
            {
                return;
            }

            Log.Info("Started InitializePurchasing");
            _initInProgress = true;
            _onInit = onInit;

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var purchaseItem in purchaseItems.purchaseItems)
            {
                builder.AddProduct(purchaseItem.productId, ProductType.Consumable);
            }

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration  and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.

            UnityPurchasing.Initialize(this, builder);
        }

        #region Класс IStoreListener.OnInitialized: called when Purchaser has finished initialising.

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Log.Info("OnInitialized success");
            storeController = controller;
            storeExtensionProvider = extensions;
            _initInProgress = false;
            _onInit.Invoke(controller.products);
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            _initInProgress = false;
            ReportError("OnInitializeFailed InitializationFailureReason: " + error);
        }

        #endregion

        public static bool IsInitialized()
        {
            return storeController != null && storeExtensionProvider != null;
        }

        public bool InitInProgress()
        {
            return _initInProgress;
        }

        public void BuyProduct(string productId)
        {
            if (!IsInitialized())
            {
                ReportError("BuyProduct() method failed: not initialized, productId: " + productId);
                return;
            }

            Product product = storeController.products.WithID(productId);


            if (product == null)
            {
                ReportError("BuyProduct() method failed: product is not found, productId: " + productId);
                return;
            }

            if (!product.availableToPurchase)
            {
                ReportError("BuyProduct() method failed: product is not available to purchase, productId: " +
                            productId);
                return;
            }

            if (_operationInProgress)
            {
                Log.Error("Purchaser: Purchase operation is currently in progress");
                return;
            }

            Log.Info(String.Format("Purchasing product asychronously: '{0}'", product.definition.id));
            _operationInProgress = true;
            storeController.InitiatePurchase(product.definition.id,
                DALRITRO.Main.GameContext.i.ClientSettings.GetUserUuid() + "@" + product.definition.id);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var product = args.purchasedProduct;

            if (!product.availableToPurchase)
            {
                Log.Info("Unavailable to purchase: " + product.definition.id);
                DALRITRO.Main.GameContext.i.userClient.purchaseService.PurchaseError(product.definition.id,
                    GetStore(), product.receipt);
                return PurchaseProcessingResult.Complete;
            }

            Log.Info("ProcessPurchase: " + product.receipt);

            var request = new FProduct();
            request.productId = product.definition.id;
            request.localizedPriceStr = product.metadata.localizedPriceString;
            request.receiptStr = product.receipt;
            request.currency = product.metadata.isoCurrencyCode;
            request.localizedPrice = Convert.ToDouble(product.metadata.localizedPrice);
            DALRITRO.Main.GameContext.i.userClient.purchaseService.PurchaseProduct(request)
                .OnSuccess(result =>
                {
                    Log.Info("OnPurchaseSuccess");
                    storeController.ConfirmPendingPurchase(product);
                    _operationInProgress = false;
                    FacebookTracker.OnProductPurchased(product, result);
                    AppsFlyerTracker.OnProductPurchased(product.definition.id, result);
                    DALRITRO.Main.GameContext.i.webViewBridge.OnPurchaseFinished();
                }).OnFail(error =>
                {
                    Log.Warn(error);
                    _operationInProgress = false;
                    DALRITRO.Main.GameContext.i.webViewBridge.OnPurchaseFinished();
                });

            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            if (failureReason != PurchaseFailureReason.UserCancelled)
            {
                ReportError(string.Format("Purchase failed, {0}", failureReason));
            }

            var error = String.Format(
                "OnPurchaseFailed: Product def: id: {0}, storeSpecificId: {1}, PurchaseFailureReason: {2}, receipt: {3}; Store: {4}; Receipt: {5}",
                product.definition != null ? product.definition.id : "<null>",
                product.definition != null ? product.definition.storeSpecificId : "<null>",
                failureReason, product.receipt, GetStore(),
                product.receipt);
            ReportError(error);
            _operationInProgress = false;
            DALRITRO.Main.GameContext.i.webViewBridge.OnPurchaseFinished();
        }

        private void ReportError(string error)
        {
            Log.Warn(error);
            DALRITRO.Main.GameContext.i.userClient.purchaseService.GeneralPurchaseError(error);
        }

        private static string GetStore()
        {
#if UNITY_ANDROID
            return "GooglePlay";
#else
            return "AppleAppStore";
#endif
        }
    }
}
