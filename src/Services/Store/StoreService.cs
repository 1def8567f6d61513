/*
 * Game-facing store that maps store item config ids to Google Play product ids and back. A lazily
 * created singleton owns one Google Play backend and listens to its events. Product queries fill
 * the price cache. Owned or newly bought products are consumed first or granted directly,
 * depending on their config. A grant goes through StoreItemUtil before ProductPurchased is raised
 * with the config id. Start must be called to send the first product query, which waits until
 * billing is reported supported.
 */
using System;

using Configs;
using Events;
using Services.Store.Impl;
using UnityEngine;
using Utils;

namespace Services.Store {
    /// <summary>
    /// Immutable pair of a store product id and its display price, set only through the
    /// constructor.
    /// </summary>
    public struct ProductInfo {
        public ProductInfo(string id, string price) {
            Id = id;
            Price = price;
        }

        public String Id {
            get;
            private set;
        }

        public String Price {
            get;
            private set;
        }
    }

    public class StoreService {
        public event EventHandler<EventArgs<string>> ProductPurchased;
        public event EventHandler<EventArgs<string>> ProductPurchaseFailed;
        public event EventHandler ProductPurchaseCancelled;

        public event EventHandler<EventArgs<ProductInfo>> ProductInfoRecieved;

        private const string PublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        private static StoreService instance = null;
        public static StoreService Instance {
        	get {
        		if (instance == null)
        		{
        			instance = new StoreService();
        		}
        		
        		return instance;
        	}
        }

        private bool isRequestingProductInfo = false;
        /// <summary>
        /// Created together with the singleton, so the first read of Instance also starts Google
        /// Play billing.
        /// </summary>
        private readonly GooglePlayStore impl = new GooglePlayStore(PublicKey);

        private StoreService() {
			impl.PurchaseReceived += OnPurchaseReceived;
			impl.PurchaseSucceeded += OnPurchaseSucceeded;
			impl.ProductConsumed += OnProductConsumed;
			impl.ProductConsumeFailed += OnProductConsumeFailed;
            impl.ProductInfoRecieved += OnProductInfoRecieved;
            impl.ProductInfoFailed += OnProductInfoFailed;
            impl.ProductPurchaseFailed += OnProductPurchaseFailed;
        }

        public bool IsSupported {
            get {
                return impl.IsSupported;
            }
        }
        
        public ProductInfo? GetProductInfo(string productId) {
            return impl.GetProductInfo(productId);
        }
        
        public void RequestProductsInfo() {
            // Guards against overlapping queries; the flag is cleared when any product info or a
            // query failure arrives.
            if (!isRequestingProductInfo) {
                isRequestingProductInfo = true;

                // Ids are collected in the order of the purchasable item list; an empty list sends
                // an empty array.
                var storeItemIds = StoreItemId.AllPurchasableItemIds;
                var ids = new string[storeItemIds.Count];
                for (var i = 0; i < storeItemIds.Count; i++) {
                    var config = ConfigFactory.Instance.GetConfig<StoreItemConfig>(storeItemIds[i]);
                    ids[i] = config.ProductId;
                }

                impl.RequestProductInfo(ids);
            }
        }
        
        /// <summary>
        /// Takes a config id, not a product id, and sends that config's product id to the backend.
        /// </summary>
        public void PurchaseItem(string configId) {
            var config = ConfigFactory.Instance.GetConfig<StoreItemConfig>(configId);
            impl.PurchaseProduct(config.ProductId);
        }

        /// <summary>
        /// Maps the product id back to a config id; a product with no matching config is logged and
        /// is neither granted nor announced.
        /// </summary>
        private void ProcessPurchasedProduct(string productId) {
            var configId = GetStoreItemConfigIdForProductId(productId);
            if (configId == null) {
                Debug.LogWarning("No StoreItemConfig for productId: " + productId);
                return;
            }

            StoreItemUtil.ProcessPurchasedItem(configId);

            if (ProductPurchased != null) {
                // Listeners receive the config id, the same kind of id that PurchaseItem takes.
                ProductPurchased(this, new EventArgs<string>(configId));
            }
        }

        /// <summary>
        /// Linear scan over every purchasable config; the first config with a matching product id
        /// wins, and null means none matched.
        /// </summary>
        private StoreItemConfig GetStoreItemConfigForProductId(string productId) {
            var itemIds = StoreItemId.AllPurchasableItemIds;
            for (var i = 0; i < itemIds.Count; i++) {
                var config = ConfigFactory.Instance.GetConfig<StoreItemConfig>(itemIds[i]);
                if (config.ProductId == productId) {
                    return config;
                }
            }

            return null;
        }

        private string GetStoreItemConfigIdForProductId(string productId) {
            var itemIds = StoreItemId.AllPurchasableItemIds;
            for (var i = 0; i < itemIds.Count; i++) {
                var config = ConfigFactory.Instance.GetConfig<StoreItemConfig>(itemIds[i]);
                if (config.ProductId == productId) {
                    return itemIds[i];
                }
            }

            return null;
        }

        /// <summary>
        /// If billing is already supported the query goes out at once; otherwise it waits for
        /// ServiceStarted.
        /// </summary>
        public void Start() {
            if (impl.IsSupported) {
                RequestProductsInfo();
            }
            else {
                impl.ServiceStarted += OnGoogleIABServiceStarted;
            }
        }

        /// <summary>
        /// Restoring reuses the product query, whose results include owned purchases that flow
        /// through OnPurchaseReceived.
        /// </summary>
        public void RestoreProducts() {
            RequestProductsInfo();
        }

        private void OnGoogleIABServiceStarted(object sender, EventArgs args) {
            // Unsubscribes first, so a repeated ServiceStarted does not trigger another query.
            impl.ServiceStarted -= OnGoogleIABServiceStarted;
            RequestProductsInfo();
        }

        private void OnProductPurchaseFailed(object sender, EventArgs<string> args) {
            if (ProductPurchaseFailed != null) {
                ProductPurchaseFailed(this, args);
            }
        }

        private void OnPurchaseReceived (object sender, EventArgs<GooglePurchase> args)
        {
            var productId = args.Value.productId;
            var config = GetStoreItemConfigForProductId(productId);
            
            if (config == null) {
                Debug.LogWarning("No StoreItemConfig for purchased product: " + productId);
                return;
            }

            // Consumables are only consumed here and are granted later in OnProductConsumed;
            // non-consumables are granted now, so every inventory query passes owned
            // non-consumables to ProcessPurchasedProduct again.
            if(config.IsConsumable) {
                Debug.Log("Consuming received product with id: " + productId);
                impl.ConsumeProduct(productId);
            }
            else {
                Debug.Log("Processing non-consumable product with id: " + productId);
                ProcessPurchasedProduct(productId);
            }
        }

        private void OnPurchaseSucceeded (object sender, EventArgs<string> args)
        {
            var productId = args.Value;
            var config = GetStoreItemConfigForProductId(productId);
            if (config == null) {
                Debug.LogWarning("No StoreItemConfig for productId: " + productId);
                return;
            }

            // Same split as for received purchases: a bought consumable is credited only after
            // consumption succeeds.
            if(config.IsConsumable) {
                Debug.Log("Consuming purchased product with id: " + productId);
                impl.ConsumeProduct(productId);
            }
            else {
                Debug.Log("Processing non-consumable purchased product with id: " + productId);
                ProcessPurchasedProduct(productId);
            }
        }
        
        private void OnProductConsumed(object sender, EventArgs<string> args) {
            
            Debug.LogWarning("Consumed product with id: " + args.Value);

			// The grant uses the product id reported by the consume callback.
			ProcessPurchasedProduct(args.Value);
		}
		
		/// <summary>
		/// A failed consume is reported as a purchase failure that carries the backend's message,
		/// and the product is not granted.
		/// </summary>
		private void OnProductConsumeFailed(object sender, EventArgs<string> args)  {

			if (ProductPurchaseFailed != null) {
				ProductPurchaseFailed(this, args);
			}
		}
		
		private void OnProductInfoRecieved(object sender, EventArgs<ProductInfo> args)  {
			// Cleared when each product arrives, so the guard lifts as soon as the first product
			// of a batch comes in.
			isRequestingProductInfo = false;

			if (ProductInfoRecieved != null) {
				ProductInfoRecieved(this, args);
			}
        }

		/// <summary>
		/// Only lifts the query guard; the failure is not passed on to this class's listeners.
		/// </summary>
		private void OnProductInfoFailed(object sender, EventArgs<string> args)  {
			isRequestingProductInfo = false;
		}
    }
}
