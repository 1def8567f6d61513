using System;

namespace Services.Store
{
    /// <summary>
    /// Abstract in-app store service.
    /// </summary>
    public interface IStoreService
    {
        /// <summary>
        /// Occurs when product purchased successfully.
        /// </summary>
        event EventHandler<Events.EventArgs<string>> ProductPurchased;

        /// <summary>
        /// Occurs when product purchase failed.
        /// </summary>
        event EventHandler<Events.EventArgs<string>> ProductPurchaseFailed;

        /// <summary>
        /// Occurs when product purchase cancelled by user.
        /// </summary>
        event EventHandler ProductPurchaseCancelled;

        /// <summary>
        /// Occurs when requested product info recieved.
        /// </summary>
        event EventHandler<Events.EventArgs<ProductInfo>> ProductInfoRecieved;

        /// <summary>
        /// Occurs when failed to recieve requested product info.
        /// </summary>
        event EventHandler<Events.EventArgs<string>> ProductInfoFailed;

        /// <summary>
        /// Indicates availability of current store service.
        /// </summary>
        bool IsSupported { get; }

        /// <summary>
        /// Begins product purchase. These events may occur as a result:
        /// <see cref="ProductPurchased"/>, <see cref="ProductPurchaseCancelled"/>,
        /// <see cref="ProductPurchaseFailed"/>.
        /// </summary>
        /// <param name="productId">
        /// Identifier of product to purchase.
        /// </param>
        void PurchaseProduct(string productId);

        /// <summary>
        /// Requests set of product infos. This events may occur as a result:
        /// <see cref="ProductInfoRecieved"/>, <see cref="ProductInfoFailed"/>.
        /// </summary>
        /// <param name="productIds">
        /// Set of product identifiers.
        /// </param>
        void RequestProductInfo(string[] productIds);

        /// <summary>
        /// Gets info about specified product.
        /// </summary>
        /// <param name="productId">
        /// Identifier of product to get info.
        /// </param>
        /// <returns>
        /// Product info.
        /// </returns>
        ProductInfo? GetProductInfo(string productId);
    }
}
