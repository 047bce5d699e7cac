//   This code file is created by Codegeneration tool. DO NOT EDIT.
// </auto-generated>

using System;
using Service;
using DALRITRO.Client;
using Gen;

namespace Gen {

    public class PurchaseService {
        private readonly UserClient _client;

        public PurchaseService(UserClient client) {
            this._client = client;
        }

        public Async<FPurchaseResult> BuyCoins(String productId, String receiptStr, String localizedPriceStr, String currency, double localizedPrice) {
            return new Async<FPurchaseResult>(_client, "PurchaseService", "buyCoins", new object[] {productId, receiptStr, localizedPriceStr, currency, localizedPrice});
        }

        public Async<System.Object> GeneralPurchaseError(String message) {
            return new Async<System.Object>(_client, "PurchaseService", "generalPurchaseError", new object[] {message});
        }

        public Async<FPurchaseItems> GetAllPurchases() {
            return new Async<FPurchaseItems>(_client, "PurchaseService", "getAllPurchases", new object[0]);
        }

        public Async<long> GetUserGold() {
            return new Async<long>(_client, "PurchaseService", "getUserGold", new object[0]);
        }

        public Async<System.Object> PurchaseError(String productId, String store, String receipt) {
            return new Async<System.Object>(_client, "PurchaseService", "purchaseError", new object[] {productId, store, receipt});
        }

        public Async<FPurchaseResult> PurchaseProduct(FProduct product) {
            return new Async<FPurchaseResult>(_client, "PurchaseService", "purchaseProduct", new object[] {product});
        }

    }
}
