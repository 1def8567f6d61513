/*
 * Offers the next upgrade of a location item and previews it on the item view before purchase.
 * Open fills in the description and price from the item's next upgrade config. OnOpened then
 * gathers that upgrade's asset ids and loads any that are missing, keeping the popup disabled
 * until the preview can be shown. A purchase goes through the base Purchase, whose success hook
 * records the upgrade. OnClosed keeps the previewed upgrade if it was bought and reverts it
 * otherwise.
 */
using System;
using System.Collections.Generic;
using Assets;
using Events;
using Game.Core;
using Game.LocationItems;
using Holoville.HOTween;
using Localization;
using Saves;
using UI;
using Utils;

namespace Game.UI
{
	[UILayout("shop_upgrade_item_popup")]
	public partial class UpgradeItemPopup: UpgradeItemPopupBase
	{
		private bool isPurchased = false;
		private LocationView locationView;
		private IUpgradableItemView itemView;
		private Configs.ShopItemType itemType;
		private HashSet<string> nextUpgradeAssetIds = new HashSet<string>();
		/// <summary>
		/// Ids from the next upgrade that the asset loader did not hold when the popup opened.
		/// </summary>
		private HashSet<string> addedAssetIds = new HashSet<string>();

		public UpgradeItemPopup(LocationView locationView)
		{
			this.locationView = locationView;
			InitializeControl();
		}
		
		public void Open(Configs.ShopItemType itemType, IUpgradableItemView itemView)
		{
			this.itemType = itemType;
			this.itemView = itemView;
			Configs.IUpgradeConfig nextUpgradeConfig = itemView.Logic.GetUpgradeConfig(true);
			// A null or empty description skips localization and shows a fixed English
			// placeholder.
			string description = string.IsNullOrEmpty(nextUpgradeConfig.Description)? "Item description goes here...": LocalizationManager.String(nextUpgradeConfig.Description);
			Find<dfLabel>("descriptionLabel").Text = description;
			ShowPrice(nextUpgradeConfig.CoinPrice, nextUpgradeConfig.CrystalPrice);
			Open(0f);
		}

		protected override void OnOpened()
		{
			// Clears per-opening state so that opening the same instance again starts unpurchased
			// with empty id sets.
			isPurchased = false;
			addedAssetIds.Clear();
			nextUpgradeAssetIds.Clear();
			
			Configs.IAssetContainer nextUpgradeConfig = itemView.Logic.GetUpgradeConfig(true);
			nextUpgradeConfig.MergeAssetIds(nextUpgradeAssetIds);

			foreach (string assetId in nextUpgradeAssetIds)
			{
				if (!locationView.GameAssetLoader.HasAsset(assetId))
				{
					addedAssetIds.Add(assetId);
				}
			}
			
			// The preview needs every asset of the upgrade. If any is missing, input is disabled
			// so nothing can be bought before the preview appears.
			if (locationView.GameAssetLoader.AreAssetsReady(nextUpgradeAssetIds))
			{
				itemView.PeekUpgrade();
			}
			else
			{
				IsEnabled = false;
				// Subscribing before LoadAssets means an event raised during the load call is
				// still caught.
				locationView.GameAssetLoader.AllAssetsReady += OnAllAssetsReady;
				locationView.GameAssetLoader.LoadAssets(nextUpgradeAssetIds);
			}

			// The hint is shown once per profile; the flag is set before the bubble is added.
			if (!UserProfile.Current.GetBool("isShopPurchaseTagHintShown"))
			{
				UserProfile.Current.SetBool("isShopPurchaseTagHintShown", true);
				AddChild(new HintBubble("Tap the tag to get the item", Find("priceContainer")));
			}
		}

		private void OnAllAssetsReady(string assetId)
		{
			// The event may fire for loads that are not this popup's. Rechecking the whole set
			// means the popup is re-enabled, unsubscribed and previewed only once everything is
			// ready.
			if (locationView.GameAssetLoader.AreAssetsReady(nextUpgradeAssetIds))
			{
				IsEnabled = true;
				locationView.GameAssetLoader.AllAssetsReady -= OnAllAssetsReady;
				itemView.PeekUpgrade();
			}
		}

		protected override void OnClick(dfControl source)
		{
			switch (source.name)
			{
				case "purchaseButton":
					Configs.IPricedItem nextUpgradeConfig = itemView.Logic.GetUpgradeConfig(true);
					Purchase(nextUpgradeConfig.CoinPrice, nextUpgradeConfig.CrystalPrice);
					break;
				case "closeButton":
					Close();
					break;
			}
		}

		protected override void OnPurchased()
		{
			// Runs after the base Purchase has deducted currency; this flag decides whether
			// OnClosed keeps or reverts the preview.
			this.isPurchased = true;
			StatUtil.LocationItemUpgraded(UserProfile.Current.DayId, itemView.Logic.ConfigId);
			UserProfile.Current.IncreaseItemUpgradeLevel(itemView.Logic.ConfigId);
			itemView.Logic.ApplyUpgrade();
			ShowSold();
			RaiseUpgradePurchasedEvent(itemType, itemView.Logic.ConfigId);
		}

		protected override void OnClosed()
		{
			if (isPurchased)
			{
				itemView.ApplyUpgrade();
			} else
			{
				itemView.RevertUpgrade();
			}
		}
	}
}
