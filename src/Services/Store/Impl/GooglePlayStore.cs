/*
 * Adapts the Google Play in-app billing plugin to the store base class. The constructor attaches
 * handlers to the plugin's static manager events and then starts billing. Each plugin callback is
 * turned into one of this object's events or into a raise method of the base class. Prices from an
 * inventory query are cached and announced before any owned purchases are reported. Purchase and
 * consumption results arrive later through these callbacks, not as return values.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Services.Store.Impl {
    public class GooglePlayStore : StoreServiceBase {
        public event EventHandler ServiceStarted;
        public event EventHandler<Events.EventArgs<string>> PurchaseSucceeded;
        public event EventHandler<Events.EventArgs<string>> ProductConsumed;
        public event EventHandler<Events.EventArgs<string>> ProductConsumeFailed;
        public event EventHandler<Events.EventArgs<GooglePurchase>> PurchaseReceived;

		public GooglePlayStore(string publicKey) {	
			// Handlers are attached before GoogleIAB.init is called, so callbacks set off by
			// starting billing find them in place; being static events, they also keep this
			// instance reachable.
			GoogleIABManager.billingSupportedEvent += OnBillingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
			GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += OnPurchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailedEvent;

			GoogleIAB.enableLogging(true);
			GoogleIAB.init(publicKey);		
		}
		
		private void OnConsumePurchaseSucceededEvent(GooglePurchase purchase) {

            Debug.Log(string.Format("Purchase state {0} for product {1}",
                purchase.purchaseState, purchase.productId));

            // Only a consumed purchase still in the Purchased state counts as consumed; any other
            // state goes to the failure path with the state in the message.
            if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
                if(ProductConsumed != null) {
					ProductConsumed(this, new Events.EventArgs<string>(purchase.productId));
				}
			}
			else {
				OnConsumePurchaseFailedEvent("Invalid consumed purchase state: " + purchase.purchaseState);
			}
		}
		
		private void OnConsumePurchaseFailedEvent(string message) {
			Debug.Log("Consume purchase failed: " + message);

			if (ProductConsumeFailed != null) {
				ProductConsumeFailed(this, new Events.EventArgs<string>(message));
			}
		}
		
		private void OnBillingSupportedEvent() {
			Debug.Log("Google IAB is supported");

			IsSupported = true;
			// Signature checking is turned on only after billing is reported supported.
			GoogleIAB.setAutoVerifySignatures(true);

			// StoreService waits on this event to send its first product query when billing was
			// not yet supported at Start.
			if(ServiceStarted != null) {
				ServiceStarted(this, EventArgs.Empty);
			}
		}
		
		private void OnBillingNotSupportedEvent(string message) {
			Debug.Log("Google IAB is not supported: " + message);
			IsSupported = false;
		}
		
		private void OnQueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> infos) {
			for (int i = 0, len = infos.Count; i < len; ++i)
			{
				var productId = infos[i].productId;
				Debug.Log("Received product: " + productId);
				// The price is cached through the base class, which may rewrite the currency code,
				// and the event carries the stored copy, so listeners see the rewritten price;
				// Value is not null here because the entry was just added.
				AddProductInfo(productId, infos[i].price);
				RaiseProductInfoRecievedEvent(GetProductInfo(productId).Value);
			}

            // Owned purchases are reported after all prices, one event each, so StoreService can
            // consume or grant them.
            for (int i = 0, len = purchases.Count; i < len; ++i) {
                Debug.Log("Received purchase: " + purchases[i].productId);
                
                if(PurchaseReceived != null) {
                	PurchaseReceived(this, new Events.EventArgs<GooglePurchase>(purchases[i]));
                }
            }
		}
		
		private void OnQueryInventoryFailedEvent(string message) {
			Debug.Log("Query inventory failed: " + message);
			RaiseProductInfoFailedEvent(message);
		}
		
		private void OnPurchaseSucceededEvent(GooglePurchase purchase) {
			Debug.Log("Product purchased: " + purchase.productId);
			
			if(PurchaseSucceeded != null) {
            	PurchaseSucceeded(this, new Events.EventArgs<string>(purchase.productId));
			}
		}
		
		/// <summary>
		/// The numeric response code is only logged; listeners receive just the message.
		/// </summary>
		private void OnPurchaseFailedEvent(string message, int response) {
			Debug.Log("Purchase failed, message: " + message + ", response: " + response);
			RaiseProductPurchaseFailedEvent(message);
		}

		/// <summary>
		/// Starts the purchase flow; the outcome arrives later through the purchase succeeded or
		/// failed callbacks.
		/// </summary>
		public override void PurchaseProduct(string productId) {
			Debug.Log("Purchasing product: " + productId);
            GoogleIAB.purchaseProduct(productId);
		}

		public override void RequestProductInfo(string[] productIds) {
			Debug.Log("Requesting products: " + productIds);
			GoogleIAB.queryInventory(productIds);
		}

        /// <summary>
        /// Consumption is asynchronous; the result comes back through the consume succeeded or
        /// failed callbacks.
        /// </summary>
        public void ConsumeProduct(string productId) {
            GoogleIAB.consumeProduct(productId);
        }
    }
}
