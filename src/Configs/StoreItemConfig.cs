/*
 * Store item read from XML: a description, the coin and crystal amounts granted, a crystal price,
 * an icon texture id, a consumable flag and an optional product id. Amounts and price default to
 * zero.
 */
using System.Xml.Serialization;

namespace Configs
{
    public class StoreItemConfig
    {
        public StoreItemConfig()
        {
            this.CoinAmount = 0;
            this.CrystalAmount = 0;
            this.CrystalPrice = 0;
        }

        public string Description
        {
            get;

            // Serialization only
            set;
        }

        public int CoinAmount
        {
            get;

            // Serialization only
            set;
        }

        public int CrystalAmount
        {
            get;

            // Serialization only
            set;
        }

        public int CrystalPrice
        {
            get;

            // Serialization only
            set;
        }

        public string IconTextureId
        {
            get;

            // Serialization only
            set;
        }

        public bool IsConsumable
        {
            get;

            // Serialization only
            set;
        }

        /// <summary>
        /// True only when ProductId is non-null and non-empty, so an item whose XML lacks a
        /// ProductId_GooglePlay element is not a purchasable product.
        /// </summary>
        public bool IsPurchaseableProduct
        {
            get
            {
                return !string.IsNullOrEmpty(this.ProductId);
            }
        }

        /// <summary>
        /// Read from the ProductId_GooglePlay element rather than one named after the property.
        /// </summary>
        [XmlElement("ProductId_GooglePlay")]
        public string ProductId
        {
            get;

            // Serialization only
            set;
        }
    }
}
