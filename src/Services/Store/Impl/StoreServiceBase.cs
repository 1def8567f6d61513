/*
 * Shared base for store backends. It holds the price cache keyed by product id, exposes the
 * purchase and product-info events, and gives subclasses protected methods to fill the cache and
 * raise those events. Subclasses implement purchasing and product queries and set IsSupported
 * themselves.
 */
using System;
using System.Text.RegularExpressions;

using System.Collections.Generic;

using Events;
using UnityEngine;

using EventArgs = System.EventArgs;

namespace Services.Store.Impl {
    public abstract class StoreServiceBase : IStoreService {
        public event EventHandler<Events.EventArgs<string>> ProductPurchased;
        public event EventHandler<Events.EventArgs<string>> ProductPurchaseFailed;
        public event EventHandler ProductPurchaseCancelled;

        public event EventHandler<Events.EventArgs<ProductInfo>> ProductInfoRecieved;
        public event EventHandler<Events.EventArgs<string>> ProductInfoFailed;

        /// <summary>
        /// Filled only by AddProductInfo; a later call for the same id replaces the earlier entry.
        /// </summary>
        private Dictionary<string, ProductInfo> idToProductInfoDict = new Dictionary<string, ProductInfo>();

        protected StoreServiceBase() {
        }

        public abstract void PurchaseProduct(string productId);
        public abstract void RequestProductInfo(string[] productIds);

        /// <summary>
        /// Returns null for an id that was never added.
        /// </summary>
        public ProductInfo? GetProductInfo(string productId) {
            if (idToProductInfoDict.ContainsKey(productId)) {
                return idToProductInfoDict[productId];
            }

            return null;
        }

        public bool IsSupported {
            get;
            protected set;
        }

        protected void AddProductInfo(string productId, string price) {

            // 3-digit currency codes make Unity throw.
            string sanitizedPrice = Regex.Replace(price, "USD|AUD|CAD|SGD|NZD|TWD|MXN", "$");
            // The euro swap runs only when no dollar-type code matched: "AUD1.99" becomes "$1.99",
            // "EUR3.99" becomes "€3.99", and "GBP99.99" passes through unchanged, so different
            // dollar currencies all show as "$".
            if (sanitizedPrice == price) {
                sanitizedPrice = price.Replace("EUR", "€");
            }

            idToProductInfoDict[productId] = new ProductInfo(productId, sanitizedPrice);
        }

        protected void RaiseProductPurchasedEvent(string productId) {
            // Each raise method checks for subscribers first, because raising a null event would
            // throw.
            if (ProductPurchased != null) {
                ProductPurchased(this, new Events.EventArgs<string>(productId));
            }
        }

        protected void RaiseProductPurchaseFailedEvent(string message) {
            if (ProductPurchaseFailed != null) {
                ProductPurchaseFailed(this, new Events.EventArgs<string>(message));
            }
        }

        protected void RaiseProductPurchaseCancelledEvent() {
            if (ProductPurchaseCancelled != null) {
                ProductPurchaseCancelled(this, EventArgs.Empty);
            }
        }

        protected void RaiseProductInfoRecievedEvent(ProductInfo productInfo) {
            if (ProductInfoRecieved != null) {
                ProductInfoRecieved(this, new Events.EventArgs<ProductInfo>(productInfo));
            }
        }

        protected void RaiseProductInfoFailedEvent(string message) {
            if (ProductInfoFailed != null) {
                ProductInfoFailed(this, new Events.EventArgs<string>(message));
            }
        }
    }
}
