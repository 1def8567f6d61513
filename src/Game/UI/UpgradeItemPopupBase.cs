/*
 * Base for shop upgrade popups. It shows a price tag in a coin-only, crystal-only or combined
 * layout and buys against the current profile's balances. On success it plays a flip animation
 * that swaps the price for a sold label. Purchase deducts both currencies, calls the OnPurchased
 * hook, then raises UpgradeUpdated; UpgradePurchased is raised only by subclasses. A shortfall
 * shows a message and, if accepted, opens a store pack for the missing currency. The layout must
 * provide every control name passed to Find.
 */
using System;
using Assets;
using Events;
using Game.LocationItems;
using Holoville.HOTween;
using Saves;
using UI;
using UnityEngine;
using Utils;

namespace Game.UI
{
	public abstract class UpgradeItemPopupBase : UIPopupBase
	{
		public event EventHandler UpgradeUpdated;
		public event EventHandler<EventArgs<Configs.ShopItemType, string>> UpgradePurchased;
		/// <summary>
		/// Records which currency was short so OnNotEnoughFundsClosed opens the matching store
		/// pack.
		/// </summary>
		private bool crystalsRequested;
		
		public UpgradeItemPopupBase() : base(false)
		{
		}

		protected void ShowPrice(int coinPrice, int crystalPrice)
		{
			// A price of zero in both currencies counts as free, and the tag is hidden.
			if (coinPrice == 0 && crystalPrice == 0)
			{
				HidePrice();
				return;
			}
			
			Find("priceContainer").IsVisible = true;
			Find("soldLabel").IsVisible = false;
			Find("purchaseButton").IsEnabled = true;

			// Example: coins 50 and crystals 0 shows only coinOnlyPriceIcon and coinOnlyPriceLabel
			// reading "50", with all other price controls hidden.
			if (coinPrice != 0 && crystalPrice != 0)
			{
				Find("coinOnlyPriceIcon").IsVisible = Find("coinOnlyPriceLabel").IsVisible = Find("crystalOnlyPriceIcon").IsVisible = Find("crystalOnlyPriceLabel").IsVisible = false;
				Find("coinPriceIcon").IsVisible = Find("coinPriceLabel").IsVisible = Find("crystalPriceIcon").IsVisible = Find("crystalPriceLabel").IsVisible = true;
				Find<dfLabel>("coinPriceLabel").Text = coinPrice.ToString();
				Find<dfLabel>("crystalPriceLabel").Text = crystalPrice.ToString();
			}
			else if (coinPrice != 0 && crystalPrice == 0)
			{
				Find("coinOnlyPriceIcon").IsVisible = Find("coinOnlyPriceLabel").IsVisible = true;
				Find("coinPriceIcon").IsVisible = Find("coinPriceLabel").IsVisible = Find("crystalPriceIcon").IsVisible = Find("crystalPriceLabel").IsVisible = Find("crystalOnlyPriceIcon").IsVisible = Find("crystalOnlyPriceLabel").IsVisible = false;
				Find<dfLabel>("coinOnlyPriceLabel").Text = coinPrice.ToString();
			}
			else if (coinPrice == 0 && crystalPrice != 0)
			{
				Find("crystalOnlyPriceIcon").IsVisible = Find("crystalOnlyPriceLabel").IsVisible = true;
				Find("coinOnlyPriceIcon").IsVisible = Find("coinOnlyPriceLabel").IsVisible = Find("coinPriceIcon").IsVisible = Find("coinPriceLabel").IsVisible = Find("crystalPriceIcon").IsVisible = Find("crystalPriceLabel").IsVisible = false;
				Find<dfLabel>("crystalOnlyPriceLabel").Text = crystalPrice.ToString();
			}
		}

		protected void ShowSold()
		{
			// Input stays off for the whole animation and is turned back on in
			// OnPriceContainerOutTweenCompleted.
			IsEnabled = false;
			dfControl priceContainer = Find("priceContainer");
			priceContainer.IsVisible = true;
			// Scales the tag's height to 0 and back to 1, 0.2 seconds each way. The contents are
			// swapped at the midpoint, while the tag is flat.
			TweenParms tweenSkewIn = new TweenParms().Prop("localScale", new Vector3(1, 0, 1)).Ease(EaseType.EaseInCirc);
			TweenParms tweenSkewOut = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCirc);
			Sequence sequence = new Sequence(new SequenceParms().AutoKill(true));
			sequence.Append(HOTween.To(priceContainer.transform, 0.2f, tweenSkewIn));
			sequence.AppendCallback(OnPriceContainerInTweenCompleted);
			sequence.Append(HOTween.To(priceContainer.transform, 0.2f, tweenSkewOut));
			sequence.AppendCallback(OnPriceContainerOutTweenCompleted);
			sequence.Play();
		}

		private void OnPriceContainerInTweenCompleted()
		{
			Sounds.SoundManager.Instance.PlayFx("SoundFx/item_sold_shop", false);
			Find("soldLabel").IsVisible = true;
			Find("purchaseButton").IsEnabled = false;
			Find("crystalPriceLabel").IsVisible = Find("crystalPriceIcon").IsVisible = Find("coinPriceLabel").IsVisible = Find("coinPriceIcon").IsVisible = Find("crystalOnlyPriceLabel").IsVisible = Find("crystalOnlyPriceIcon").IsVisible = Find("coinOnlyPriceLabel").IsVisible = Find("coinOnlyPriceIcon").IsVisible = false;
		}

		private void OnPriceContainerOutTweenCompleted()
		{
			CreateStarBurst(Find("priceContainer"), dfPivotPoint.MiddleCenter);
			IsEnabled = true;
		}

		protected void HidePrice()
		{
			Find("priceContainer").IsVisible = false;
		}

		protected void Purchase(int coinPrice, int crystalPrice)
		{
			// Crystals are checked first, so if both currencies are short the crystal message
			// wins. Example: holding 100 coins and 5 crystals against a price of 50 and 10 shows
			// the crystal message.
			if (UserProfile.Current.CrystalAmount < crystalPrice)
			{
				crystalsRequested = true;
				ShowNotEnoughCrystalsMessage(OnNotEnoughFundsClosed);
			}
			else if (UserProfile.Current.CoinAmount < coinPrice)
			{
				crystalsRequested = false;
				ShowNotEnoughCoinsMessage(OnNotEnoughFundsClosed);
			}
			else
			{
				UserProfile.Current.CoinAmount -= coinPrice;
				UserProfile.Current.CrystalAmount -= crystalPrice;
				// The hook runs after deduction and before UpgradeUpdated, so listeners see the
				// applied upgrade.
				OnPurchased();
				RaiseUpgradeUpdatedEvent();
			}
		}

		protected void RaiseUpgradeUpdatedEvent()
		{
			if (UpgradeUpdated != null)
			{
				UpgradeUpdated(this, EventArgs.Empty);
			}
		}

		protected void RaiseUpgradePurchasedEvent(Configs.ShopItemType itemType, string itemId)
		{
			if (UpgradePurchased != null)
			{
				UpgradePurchased(this, new EventArgs<Configs.ShopItemType, string>(itemType, itemId));
			}
		}

		private void OnNotEnoughFundsClosed(CloseResult result)
		{
			// The store opens only when the message returns OK and the parent is a UIViewFx. That
			// parent's funds display change is suspended first.
			if (result == UIMessagePopup.OkResult && Parent is UIViewFx)
			{
				(Parent as UIViewFx).IsFundsChangeSuspended = true;
				if (crystalsRequested)
				{
					Parent.AddChild(new StorePopup("Configs/StoreItems/crystal_pack_0"));
				}
				else
				{
					Parent.AddChild(new StorePopup("Configs/StoreItems/coin_pack_0"));
				}
			}
		}

		protected override void OnChildClosed(UIView child)
		{
			if (child is StorePopup)
			{
				// Lifts funds-change suspension on this view when a StorePopup child of it closes.
				IsFundsChangeSuspended = false;
			}
		}

		protected virtual void OnPurchased()
		{
		}
	}
}
