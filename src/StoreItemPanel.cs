/*
 * Fills a store entry from its config with a description, an icon and either a real-money price, a
 * sold marker or a crystal price. When the store has no product info yet, the panel subscribes to
 * the store's product-info event and asks for it. The handler then fills the price once the
 * matching product arrives. OnDestroy unsubscribes and releases the icon texture.
 */
using System;
using Services.Store;
using Configs;
using Events;
using Localization;
using Saves;
using Assets;

public class StoreItemPanel : dfPanel
{
	public string ConfigId { get; private set; }
	public StoreItemConfig Config { get; private set; }
	
	private dfTextureSprite iconSprite;
	
	public void Setup(string configId) {
		ConfigId = configId;
		Config = Configs.ConfigFactory.Instance.GetConfig<Configs.StoreItemConfig>(configId);
		Find<dfLabel>("descriptionLabel").Text = LocalizationManager.String(Config.Description);
		
		iconSprite = Find<dfTextureSprite>("iconSprite");
		iconSprite.Texture = ResourceCache.GetAsset(Config.IconTextureId) as UnityEngine.Texture;
		
		if (Config.IsPurchaseableProduct) {
			Find("priceLabel").IsVisible = true;
			// Consumables always show a price. Other products show one only while the profile does
			// not report owning them, and any HasItem result other than true counts as not owned.
			if (Config.IsConsumable || !(UserProfile.Current.HasItem(configId) == true)) {
				ProductInfo? productInfo = StoreService.Instance.GetProductInfo(Config.ProductId);
				if (productInfo != null) {
					Find<dfLabel>("priceLabel").Text = ((ProductInfo) productInfo).Price;
				} else {
					StoreService.Instance.ProductInfoRecieved += OnProductInfoRecieved;
					StoreService.Instance.RequestProductsInfo();
				}
			} else {
				Find<dfLabel>("priceLabel").Text = LocalizationManager.String("SOLD");
			}
			if (configId == "Configs/StoreItems/starter_pack") {
				dfControl hotBadge = Find("hotBadge");
				bool isVisible = true;
				Find("hotlabel").IsVisible = isVisible;
				hotBadge.IsVisible = isVisible;
			}
		} else if (Config.CrystalPrice > 0) {
			dfControl crystalPriceIcon = Find("crystalPriceIcon");
			bool isVisibleb = true;
			Find("cystalPriceLabel").IsVisible = isVisibleb;
			crystalPriceIcon.IsVisible = isVisibleb;
			Find<dfLabel>("cystalPriceLabel").Text = Config.CrystalPrice.ToString();
		}
	}

    public void OnProductInfoRecieved(object sender, EventArgs<ProductInfo> args)
    {
        if (args.Value.Id == Config.ProductId)
        {
            Find<dfLabel>("priceLabel").Text = args.Value.Price;
        }
    }

	public override void OnDestroy ()
	{
		StoreService.Instance.ProductInfoRecieved -= OnProductInfoRecieved;
		// The sprite drops its texture before the cache unloads it, so it holds no reference to
		// the unloaded asset.
		UnityEngine.Texture texture = iconSprite.Texture;
		iconSprite.Texture = null;
		ResourceCache.UnloadAsset(texture);
		base.OnDestroy ();
	}
}
