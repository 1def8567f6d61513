using System;
using System.Collections.Generic;
using UnityEngine;
using UI;
using Configs;
using Events;
using Localization;
using Saves;
using Sounds;
using Utils;

namespace DressUp.UI
{
	/// <summary>
	/// The dress-up screen: a tab per AvatarPropType, the tab's items in a list with the selected
	/// item's price or "owned" tag, a purchase button, the funds, an exit button and a drag area
	/// that turns the avatar. The avatar itself belongs to DressUpView, which listens to the events.
	/// </summary>
	[global::UI.UILayout("dress_up_ui")]
	public partial class DressUpUI : UIViewFx
	{
		/// <summary>
		/// Tab order on screen. Every name must match a control created in
		/// __InitializeControl_Universal, because OnClick and ShowTab find the tabs by it.
		/// </summary>
		private static readonly Dictionary<AvatarPropType, string> TabButtonNames = new Dictionary<AvatarPropType, string>
		{
			{ AvatarPropType.Body, "bodyTabButton" },
			{ AvatarPropType.Headwear, "headwearTabButton" },
			{ AvatarPropType.HeadAccessory, "headAccessoryTabButton" },
			{ AvatarPropType.Neckwear, "neckwearTabButton" },
			{ AvatarPropType.Footwear, "footwearTabButton" },
		};

		private static readonly Dictionary<AvatarPropType, string> TabTitleKeys = new Dictionary<AvatarPropType, string>
		{
			{ AvatarPropType.Body, "AVATAR_BODY" },
			{ AvatarPropType.Headwear, "AVATAR_HEADWEAR" },
			{ AvatarPropType.HeadAccessory, "AVATAR_HEAD_ACCESSORY" },
			{ AvatarPropType.Neckwear, "AVATAR_NECKWEAR" },
			{ AvatarPropType.Footwear, "AVATAR_FOOTWEAR" },
		};

		private UIList itemList;
		private AvatarPropType selectedAvatarPropType;
		/// <summary>
		/// Set while ShowTab selects the worn item: the avatar already wears it, so no
		/// AvatarPropSelected is raised for it.
		/// </summary>
		private bool isSelectionSilent;
		/// <summary>
		/// Records which currency was short, so the store opens on the matching pack after the
		/// message closes.
		/// </summary>
		private bool crystalsRequested;
		private int selectRewardItemInvocationId = -1;

		public DressUpUI() : base()
		{
			InitializeControl();
			Setup();
		}

		public event EventHandler AvatarPropTypeSelected;

		public event EventHandler AvatarPropSelected;

		/// <summary>
		/// Raised with the horizontal drag movement in GUI pixels since the previous report.
		/// </summary>
		public event EventHandler<EventArgs<float>> AvatarRotated;

		public event EventHandler ItemSold;

		public AvatarPropType SelectedAvatarPropType
		{
			get { return selectedAvatarPropType; }
		}

		/// <summary>
		/// The config id of the selected list item, or null when the tab has no selection.
		/// </summary>
		public string SelectedAvatarPropConfigId
		{
			get { return itemList.SelectedItem as string; }
		}

		private void Setup()
		{
			itemList = Find<UIList>("itemList");
			itemList.SelectionChanged += OnItemListSelectionChanged;

			// The drag area signals its mouse events, which is how the gesture sees them.
			var dragGesture = Find("dragArea").gameObject.AddComponent<UIDragGesture>();
			dragGesture.DragGesture += OnDragGesture;

			SubscribeToFundsChange(Find<dfLabel>("coinAmountLabel"), Find<dfLabel>("crystalAmountLabel"));

			// A claimed avatar reward leaves its tab and item behind. Both are used once.
			var profile = UserProfile.Current;
			var propType = profile.OpenAvatarPropTypeInDressUp ?? AvatarPropType.Body;
			var rewardItemId = profile.OpenAvatarPropIdInDressUp;
			profile.OpenAvatarPropTypeInDressUp = null;
			profile.OpenAvatarPropIdInDressUp = null;

			ShowTab(propType);

			// The reward item is selected a frame later, once DressUpView has subscribed to the
			// events and built the avatar, so the selection puts it on the avatar.
			if (!string.IsNullOrEmpty(rewardItemId))
			{
				selectRewardItemInvocationId = DelayedInvocation.Invoke(() => SelectRewardItem(rewardItemId), 0f);
			}
		}

		private void SelectRewardItem(string configId)
		{
			selectRewardItemInvocationId = -1;
			itemList.SelectedItem = configId;
			if (itemList.SelectedIndex != -1)
			{
				itemList.ScrollToIndex(itemList.SelectedIndex);
			}
		}

		/// <summary>
		/// Fills the list with the tab's items for the avatar's gender and selects the worn one.
		/// Items hidden until owned are left out while they are not owned.
		/// </summary>
		private void ShowTab(AvatarPropType propType)
		{
			selectedAvatarPropType = propType;
			foreach (var pair in TabButtonNames)
			{
				Find<UIButton>(pair.Value).BackgroundSprite = pair.Key == propType ? "button-skin-down" : "button-skin-up";
			}
			var titleLabel = Find<dfLabel>("titleLabel");
			titleLabel.Text = LocalizationManager.String(TabTitleKeys[propType]);
			titleLabel.RelativePosition = new Vector3((titleLabel.Parent.Width - titleLabel.Width) / 2f, titleLabel.RelativePosition.y, 0f);

			itemList.Clear();
			var itemListConfig = ConfigFactory.Instance.GetConfig<ItemListConfig>(GetItemListConfigId(propType));
			for (int i = 0; i < itemListConfig.ConfigIds.Count; i++)
			{
				var configId = itemListConfig.ConfigIds[i];
				var config = GetItemConfig(configId);
				var hasItem = UserProfile.Current.HasItem(configId);
				if (config.IsHiddenUntilOwned && !hasItem)
				{
					continue;
				}
				itemList.AddItem(configId, config, hasItem);
			}

			isSelectionSilent = true;
			itemList.SelectedItem = GetWornItemId(propType);
			isSelectionSilent = false;
			if (itemList.SelectedIndex != -1)
			{
				itemList.ScrollToIndex(itemList.SelectedIndex);
			}
			UpdatePriceTag();
		}

		/// <summary>
		/// "Configs/Avatar/{type}/_male_shop_list" or "_female_shop_list": the folders of the item
		/// configs are named after the prop types, and the item ids differ per gender.
		/// </summary>
		private static string GetItemListConfigId(AvatarPropType propType)
		{
			return string.Format("Configs/Avatar/{0}/_{1}_shop_list", propType, UserProfile.Current.IsMale ? "male" : "female");
		}

		private IAvatarPropConfig GetItemConfig(string configId)
		{
			if (selectedAvatarPropType == AvatarPropType.Body)
			{
				return ConfigFactory.Instance.GetConfig<AvatarBodyConfig>(configId);
			}
			return ConfigFactory.Instance.GetConfig<AvatarPropConfig>(configId);
		}

		private static string GetWornItemId(AvatarPropType propType)
		{
			switch (propType)
			{
				case AvatarPropType.Body:
					return UserProfile.Current.AvatarBodyConfigId;
				case AvatarPropType.Headwear:
					return UserProfile.Current.AvatarHeadwearConfigId;
				case AvatarPropType.HeadAccessory:
					return UserProfile.Current.AvatarHeadAccessoryConfigId;
				case AvatarPropType.Neckwear:
					return UserProfile.Current.AvatarNeckwearConfigId;
				default:
					return UserProfile.Current.AvatarFootwearConfigId;
			}
		}

		/// <summary>
		/// Owned items show "OWNED", free ones "FREE", the rest their coin and crystal price on the
		/// purchase button. With no selection the tag is hidden.
		/// </summary>
		private void UpdatePriceTag()
		{
			var configId = SelectedAvatarPropConfigId;
			var priceContainer = Find("priceContainer");
			priceContainer.IsVisible = configId != null;
			if (configId == null)
			{
				return;
			}

			var config = GetItemConfig(configId);
			var isOwned = UserProfile.Current.HasItem(configId);
			var isFree = config.CoinPrice == 0 && config.CrystalPrice == 0;

			Find("purchaseButton").IsVisible = !isOwned && !isFree;
			Find("coinPriceIcon").IsVisible = Find("coinPriceLabel").IsVisible = !isOwned && config.CoinPrice != 0;
			Find("crystalPriceIcon").IsVisible = Find("crystalPriceLabel").IsVisible = !isOwned && config.CrystalPrice != 0;
			Find<dfLabel>("coinPriceLabel").Text = config.CoinPrice.ToString();
			Find<dfLabel>("crystalPriceLabel").Text = config.CrystalPrice.ToString();

			var ownedLabel = Find<dfLabel>("ownedLabel");
			ownedLabel.IsVisible = isOwned || isFree;
			ownedLabel.Text = LocalizationManager.String(isOwned ? "OWNED" : "FREE");
		}

		private void OnItemListSelectionChanged(object sender, EventArgs args)
		{
			UpdatePriceTag();
			if (isSelectionSilent)
			{
				return;
			}

			// DressUpView previews the item and saves owned or free ones as worn.
			var configId = SelectedAvatarPropConfigId;
			var config = GetItemConfig(configId);
			if (UserProfile.Current.HasItem(configId) || (config.CoinPrice == 0 && config.CrystalPrice == 0))
			{
				StatUtil.DressUpItemEquppied(configId);
			}
			if (AvatarPropSelected != null)
			{
				AvatarPropSelected(this, EventArgs.Empty);
			}
		}

		private void OnDragGesture(UIDragGesture gesture)
		{
			if (AvatarRotated != null)
			{
				AvatarRotated(this, new EventArgs<float>(gesture.Movement.x));
			}
		}

		/// <summary>
		/// Crystals are checked first, as in the upgrade popups. Nothing is taken unless both
		/// amounts suffice; a bought item is owned, selected again so that it is worn, and ticked.
		/// </summary>
		private void Purchase()
		{
			var configId = SelectedAvatarPropConfigId;
			var config = GetItemConfig(configId);
			if (UserProfile.Current.CrystalAmount < config.CrystalPrice)
			{
				crystalsRequested = true;
				ShowNotEnoughCrystalsMessage(OnNotEnoughFundsClosed);
			}
			else if (UserProfile.Current.CoinAmount < config.CoinPrice)
			{
				crystalsRequested = false;
				ShowNotEnoughCoinsMessage(OnNotEnoughFundsClosed);
			}
			else
			{
				UserProfile.Current.CoinAmount -= config.CoinPrice;
				UserProfile.Current.CrystalAmount -= config.CrystalPrice;
				UserProfile.Current.SetItemAmount(configId, 1);
				// Now owned, the item is saved as worn by DressUpView.
				if (AvatarPropSelected != null)
				{
					AvatarPropSelected(this, EventArgs.Empty);
				}

				itemList.SetTickVisibility(itemList.SelectedIndex, true);
				UpdatePriceTag();
				SoundManager.Instance.PlayFx("SoundFx/item_sold_shop", false);
				StatUtil.DressUpItemPurchased(configId);
				if (ItemSold != null)
				{
					ItemSold(this, EventArgs.Empty);
				}
			}
		}

		private void OnNotEnoughFundsClosed(CloseResult result)
		{
			if (result == UIMessagePopup.OkResult)
			{
				IsFundsChangeSuspended = true;
				AddChild(new StorePopup(crystalsRequested ? "Configs/StoreItems/crystal_pack_0" : "Configs/StoreItems/coin_pack_0"));
			}
		}

		protected override void OnChildClosed(UIView child)
		{
			if (child is StorePopup)
			{
				IsFundsChangeSuspended = false;
			}
		}

		/// <summary>
		/// A switch drops any unbought preview: DressUpView puts the saved look back.
		/// </summary>
		private void SelectTab(AvatarPropType propType)
		{
			if (propType == selectedAvatarPropType)
			{
				return;
			}
			ShowTab(propType);
			if (AvatarPropTypeSelected != null)
			{
				AvatarPropTypeSelected(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Dress-up opened from a day's results goes back to the Game scene, once; otherwise to
		/// the world map.
		/// </summary>
		private void Exit()
		{
			if (UserProfile.Current.OpenGameAfterDressUp)
			{
				UserProfile.Current.OpenGameAfterDressUp = false;
				Scenes.SceneManager.Instance.LoadGame();
			}
			else
			{
				Scenes.SceneManager.Instance.LoadWorldMap();
			}
		}

		protected override void OnClick(dfControl source)
		{
			switch (source.name)
			{
				case "exitButton":
					Exit();
					break;
				case "purchaseButton":
					Purchase();
					break;
				default:
					foreach (var pair in TabButtonNames)
					{
						if (pair.Value == source.name)
						{
							SelectTab(pair.Key);
							break;
						}
					}
					break;
			}
		}

		public override void Dispose()
		{
			if (selectRewardItemInvocationId != -1)
			{
				DelayedInvocation.CancelInvoke(selectRewardItemInvocationId);
				selectRewardItemInvocationId = -1;
			}
			base.Dispose();
		}
	}
}
