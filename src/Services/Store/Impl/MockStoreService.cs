/*
 * Fake store that needs no billing backend. It reports itself supported and announces a fixed set
 * of seven products with canned prices on staggered timers. Every purchase is treated as an
 * instant success. Product requests are ignored, so the timed announcements are the only source of
 * product info.
 */
using UnityEngine;

using System;

using Utils;

using EventArgs = System.EventArgs;

namespace Services.Store.Impl {
    public class MockStoreService : StoreServiceBase {
        public MockStoreService() {
            IsSupported = true;

            // Each product is added and announced by its own delayed callback, at delays of 1.0
            // through 7.0, one step apart, so listeners see the products arrive one at a time
            // rather than together.
            DelayedInvocation.Invoke(AddTestProduct_0, 1.0f);
            DelayedInvocation.Invoke(AddTestProduct_1, 2.0f);
            DelayedInvocation.Invoke(AddTestProduct_2, 3.0f);
            DelayedInvocation.Invoke(AddTestProduct_3, 4.0f);
            DelayedInvocation.Invoke(AddTestProduct_4, 5.0f);
            DelayedInvocation.Invoke(AddTestProduct_5, 6.0f);
            DelayedInvocation.Invoke(AddTestProduct_6, 7.0f);
        }
        
        private void AddTestProduct_0() {
            // Goes through the same AddProductInfo path as the real store, so "USD0.99" is stored
            // and announced as "$0.99".
            AddProductInfo("com.talnenia.penguindiner3d.crystal_pack_0", "USD0.99");
            RaiseProductInfoRecievedEvent(GetProductInfo("com.talnenia.penguindiner3d.crystal_pack_0").Value);
        }
        
        private void AddTestProduct_1() {
            AddProductInfo("com.talnenia.penguindiner3d.crystal_pack_1", "AUD1.99");
            RaiseProductInfoRecievedEvent(GetProductInfo("com.talnenia.penguindiner3d.crystal_pack_1").Value);
        }
        
        private void AddTestProduct_2() {
            AddProductInfo("com.talnenia.penguindiner3d.crystal_pack_2", "CAD2.99");
            RaiseProductInfoRecievedEvent(GetProductInfo("com.talnenia.penguindiner3d.crystal_pack_2").Value);
        }
        
        private void AddTestProduct_3() {
            AddProductInfo("com.talnenia.penguindiner3d.crystal_pack_3", "EUR3.99");
            RaiseProductInfoRecievedEvent(GetProductInfo("com.talnenia.penguindiner3d.crystal_pack_3").Value);
        }
        
        private void AddTestProduct_4() {
            AddProductInfo("com.talnenia.penguindiner3d.crystal_pack_4", "MYR4.99");
            RaiseProductInfoRecievedEvent(GetProductInfo("com.talnenia.penguindiner3d.crystal_pack_4").Value);
        }
        
        private void AddTestProduct_5() {
            // The base class does not rewrite this currency code, so this price keeps its
            // three-letter prefix.
            AddProductInfo("com.talnenia.penguindiner3d.crystal_pack_5", "GBP99.99");
            RaiseProductInfoRecievedEvent(GetProductInfo("com.talnenia.penguindiner3d.crystal_pack_5").Value);
        }

        private void AddTestProduct_6() {
            AddProductInfo("com.talnenia.penguindiner3d.starter_pack", "USD0.77");
            RaiseProductInfoRecievedEvent(GetProductInfo("com.talnenia.penguindiner3d.starter_pack").Value);
        }

        /// <summary>
        /// Raises the purchased event at once with the same id; this store has no failure or cancel
        /// path.
        /// </summary>
        public override void PurchaseProduct(string productId) {
            RaiseProductPurchasedEvent(productId);
        }

        /// <summary>
        /// Does nothing; product info comes only from the timers started in the constructor.
        /// </summary>
        public override void RequestProductInfo(string[] productIds) {
        }
    }
}
