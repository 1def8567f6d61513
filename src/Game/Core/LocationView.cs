/*
 * Presents a running day. Awake subscribes to LocationLogic events and creates the GameUI. While
 * the game is Playing, each update passes the first pressed location place to the logic, checking
 * places in press-priority order. Goal, expert goal and challenge effects go through a queue so
 * only one plays at a time, and coin animations in flight are counted. After the day completes,
 * the result popup waits until both counts are zero and PostDayCompletedDelay has elapsed.
 * LocationSetup fills the item properties, and several setters subscribe to item events or
 * register the item as a pressable place.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using Sounds;
using Events;
using Utils;
using UnityDI;
using Assets;
using UI;
using Configs;
using Saves;
using Characters;
using Gfx;
using Game.UI;
using Game.LocationItems;
using Game.Gfx;
using Game.Characters;
using Localization;

namespace Game.Core
{
	public class LocationView : MonoBehaviour
	{
		#region Constants

		/// <summary>
		/// Seconds counted down in OnUpdated once the day is completed and no effects are running,
		/// before the result popup is shown.
		/// </summary>
		public const float PostDayCompletedDelay = 1.5f;

		#endregion

		#region Fields

		/// <summary>
		/// Placeholder for the entertainment area; created hidden in Awake and shown only while
		/// items are visible and the user owns no entertainment.
		/// </summary>
		GameObject entertainmentPlaceHolder;
		private LocationLogic logic;
		private GameUI uiView;
		/// <summary>
		/// Kept sorted by descending PressPriority, so UpdateInput offers higher-priority places to
		/// the logic first.
		/// </summary>
		private List<ILocationPlaceView> locationPlaces = new List<ILocationPlaceView>();
		private WaiterView waiter;
		private TableLayoutView tableLayoutView;
		private TrashBinView trashBinView;
		private CounterView counterView;
		private CashRegisterView cashRegisterView;
		private LocationPlaceView entrancePlace;
		private bool closedSignAdded;
		/// <summary>
		/// These three flags make sure each completion effect is queued at most once per day.
		/// </summary>
		private bool goalEarnedEffectEnqueued;
		private bool expertGoalEarnedEffectEnqueued;
		private bool challengeCompletedEffectEnqueued;
		private bool dayResultShown;
		private float postDayCompletedTime = PostDayCompletedDelay;
		private SkyController skyController;
		/// <summary>
		/// Number of completion effects currently playing; ProcessCompletionEffectQueue starts one
		/// only when this is zero, so it stays at most one.
		/// </summary>
		private int completionEffectCount;
		/// <summary>
		/// Coin animations still flying to the cash register; the result popup waits until this is
		/// zero.
		/// </summary>
		private int moneyPickedUpEffectCount;
		private Queue<CompletionEffectType> completionEffectQueue = new Queue<CompletionEffectType>();

		#endregion

		#region Properties

		[UnityDI.Dependency]
		public DayOptions DayOptions { get; set; }
		[UnityDI.Dependency]
		public GameAssetLoader GameAssetLoader { get; set; }

		#endregion

		#region MonoBehaviour

		private enum CompletionEffectType
		{
			GoalEarned,
			ExpertGoalEarned,
			ChallengeCompleted
		}

		private void Awake()
		{
			SoundManager.Instance.StopTrack();
			
			CameraUtil.SetMainCameraValuesRecursive(new Vector3(0, 535, 1350), new Vector3(20, 180, 0), 10f);
			
			entertainmentPlaceHolder = AssetManager.Instance.GetGameObjectInstance("Prefabs/Shop/EntertainmentPlaceHolder.unity3d");
			entertainmentPlaceHolder.transform.position = new Vector3(0, 0, -190f);
			entertainmentPlaceHolder.SetActive(false);
			
			// Requires a LocationLogic on the same GameObject. The handlers are attached before
			// GameUI is built from this logic and view.
			logic = GetComponent<LocationLogic>();
			logic.StateChanged += OnStateChanged;
			logic.Updated += OnUpdated;
			logic.TimeOut += OnTimeOut;
			logic.PickUpMoneyRequested += OnPickUpMoneyRequested;
			
			uiView = new GameUI(logic, this);
		}
		
		private void OnPickUpMoneyRequested(object sender, Events.EventArgs<TableLogic> args)
		{
			// Anchors the hint 30 units above the table in world space, converts it to GUI
			// coordinates and uses a 1x1 rect at that point.
			Vector3 position = UIManager.WorldPointToGUI(args.Value.transform.position + new Vector3(0, 30f, 0));
			Rect rect = new Rect(position.x, position.y, 1, 1);
			
			uiView.ShowPickUpMoneyHint(rect);
		}
		
		#endregion
		
		#region Methods

		public void SetEntertainmentPlaceHolderVisibility(bool visible)
		{
			entertainmentPlaceHolder.SetActive(visible);
		}
		
		public void ShowItemsHiddenInLocation()
		{
			SetItemsVisibility(true);
		}

		public void HideItemsHiddenInLocation()
		{
			SetItemsVisibility(false);
		}
		
		/// <summary>
		/// Toggles only items whose current upgrade config is flagged IsHiddenInLocation; the other
		/// items stay as they are.
		/// </summary>
		private void SetItemsVisibility(bool visible)
		{
			if(this.CeilingLight.Logic.GetUpgradeConfig(false).IsHiddenInLocation)
			{
				this.CeilingLight.gameObject.SetActive(visible);
			}
			
			if(this.Curtain.Logic.GetUpgradeConfig(false).IsHiddenInLocation)
			{
				this.Curtain.gameObject.SetActive(visible);
			}
			
			if(this.WallPicture.Logic.GetUpgradeConfig(false).IsHiddenInLocation)
			{
				this.WallPicture.gameObject.SetActive(visible);
			}
			
			// SpecialFood is null when the location has no special food upgrade.
			if(this.SpecialFood != null && this.SpecialFood.Logic.GetUpgradeConfig(false).IsHiddenInLocation)
			{
				this.SpecialFood.gameObject.SetActive(visible);
			}
			
			if(tableLayoutView.UpgradeOutline != null)
			{
				tableLayoutView.UpgradeOutline.SetActive(visible);
			}
			
			bool hasEnt1 = !string.IsNullOrEmpty(UserProfile.Current.EntertainmentId_0);
			bool hasEnt2 = !string.IsNullOrEmpty(UserProfile.Current.EntertainmentId_1);
			bool hasEnt3 = !string.IsNullOrEmpty(UserProfile.Current.EntertainmentId_2);
			// The placeholder shows only when showing items and all three profile entertainment
			// slots are empty. For example, with visible true and only slot 1 filled, it stays
			// hidden.
			bool entPlaceHolderVisibility = visible && !hasEnt1 && !hasEnt2 && !hasEnt3;
			SetEntertainmentPlaceHolderVisibility(entPlaceHolderVisibility);
		}


		private void OnStateChanged(object sender, System.EventArgs args)
		{
			switch (logic.State) {
			case LocationLogic.GameState.ShowingPurchases:
				ShowPurchaseFx();
				break;
			case LocationLogic.GameState.Starting:
				uiView.ShowStartUI();
				break;
			case LocationLogic.GameState.Started:
				uiView.StartPlaying(logic.Boosters, logic.Challenge);
				if (logic.Challenge != null) {
					// Subscribes to challenge progress once play starts; days without a challenge
					// have a null Challenge and skip this.
					logic.Challenge.ProgressChanged += OnChallengeProgressChanged;
				}
				CashRegister.ShowGoalTab();
				SoundManager.Instance.PlayFx("SoundFx/day_start_ingame", false);
				break;
			case LocationLogic.GameState.Paused:
				uiView.ShowPauseUI();
				break;
			case LocationLogic.GameState.Playing:
				break;
			}
		}

		/// <summary>
		/// Plays a purchase effect for each purchased item type, then for each purchased
		/// entertainment, staggering them 0.6 s apart. For example, two item types and one
		/// entertainment start at 0, 0.6 and 1.2 s, and play starts at 1.8 s. A type with no case
		/// still advances the delay.
		/// </summary>
		private void ShowPurchaseFx()
		{
			float delay = 0;
			foreach (ShopItemType type in logic.PurchasedItemTypes) {
				switch (type) {
				case ShopItemType.CeilingLight:
					CeilingLight.ShowPurchasedFx(delay);
					break;
				case ShopItemType.Counter:
					counterView.ShowPurchasedFx(delay);
					break;
				case ShopItemType.Curtain:
					Curtain.ShowPurchasedFx(delay);
					break;
				case ShopItemType.Rug:
					Rug.ShowPurchasedFx(delay);
					break;
				case ShopItemType.TrashBin:
					trashBinView.ShowPurchasedFx(delay);
					break;
				case ShopItemType.WallPicture:
					WallPicture.ShowPurchasedFx(delay);
					break;
				case ShopItemType.Table:
				{	
					tableLayoutView.TableUpgradeView.ShowPurchasedFx(delay);
					break;
				}
				case ShopItemType.TableChair:
				{
					tableLayoutView.ChairUpgradeView.ShowPurchasedFx(delay);
					break;
				}
				case ShopItemType.TableDecoration:
				{
					tableLayoutView.DecorationUpgradeView.ShowPurchasedFx(delay);
					break;
				}
				case ShopItemType.TableLayout:
				{
					tableLayoutView.ShowPurchasedFx(delay);
					break;
				}
				}
				
				delay += 0.6f;
			}
			
			// Entertainment
			for (int i = 0; i < Entertainments.Count; i++) {
				string entertainmentId = Entertainments[i].Logic.ConfigId;
				if (logic.PurchasedEntertainmentItemIds.Contains(entertainmentId)) {
					Entertainments[i].ShowPurchasedFx(delay);	
					delay += 0.6f;
				}
			}
			
			// With no purchases the delay is 0, and play starts through DelayedInvocation without
			// waiting.
			DelayedInvocation.Invoke(logic.ReallyStartPlaying, delay);
		}
		
		private void OnChallengeProgressChanged(object sender, System.EventArgs args)
		{
			// The challenge effect fires when progress reaches exactly 1; the flag stops later
			// progress events from queueing it again.
			if (logic.Challenge.Progress == 1 && !challengeCompletedEffectEnqueued) {
				challengeCompletedEffectEnqueued = true;
				uiView.ShowChallengePrecompletedEffect();
				EnqueueCompletionEffect(CompletionEffectType.ChallengeCompleted);
			}
		}

		private void OnUpdated(object sender, System.EventArgs args)
		{
			SkyController controller = skyController;
			float timeProgress = logic.TimeProgress;
			uiView.TimeProgress = timeProgress;
			// Time progress feeds both the UI and the sky on every update, whatever the state.
			controller.TimeProgress = timeProgress;

			if (logic.State == LocationLogic.GameState.Playing) {
				UpdateInput();
				
				SoundUtil.UpdateInGameSoundFx();
			}
			else if (logic.State == LocationLogic.GameState.Completed && !dayResultShown && completionEffectCount == 0 && moneyPickedUpEffectCount == 0) {
				// The countdown advances only in updates where no effects are running, and it is
				// not reset between them. At 60 fps the 1.5 s delay takes about 90 such frames.
				if (postDayCompletedTime > 0f) {
					postDayCompletedTime -= Time.deltaTime;
				} else {
					dayResultShown = true;
					// Animations and sound effects are stopped before the popup, and
					// dayResultShown keeps this branch from running again.
					AnimationControllerBase.PauseAll();	
					SoundManager.Instance.StopFx();
					uiView.ShowDayResultPopup(logic.DayResult);
				}
			}
			
			// Table effects update every frame in every state, not only while playing.
			TableLayout.UpdateFx();
		}
		
		private void UpdateInput()
		{
			for (int i = 0; i < locationPlaces.Count; ++i) {
				// The loop variable shadows the logic field, hence this.logic below. The loop
				// stops at the first place that the logic accepts.
				ILocationPlaceLogic logic = locationPlaces[i].GetPressedLogic();
				if (this.logic.SelectLocationPlace(logic)) {
					break;
				}
			}
		}

		private void OnTimeOut(object sender, System.EventArgs args)
		{
			// TimeOut can be raised repeatedly; the flag keeps it to a single closed sign.
			if (!closedSignAdded) {
				closedSignAdded = true;
				ShowClosedSign();
			}
		}
		
		private void ShowClosedSign()
		{
			GameObject go = ResourceCache.GetGameObjectInstance("Prefabs/Props/Closed_Sign");
			go.transform.position = DayOptions.LocationConfig.ClosedSignPosition;
			
			go.AddComponent<ClosedSignAnimationController>();
			
			SoundManager.Instance.PlayFx("SoundFx/close_sign_fall", false);
		}

		public IList<EntertainmentView> Entertainments { get; private set; }

		public void AddEntertainments(EntertainmentView[] views)
		{
			// Wraps the given array read-only, replacing any earlier list, and registers each
			// entertainment as a pressable place.
			Entertainments = new ReadOnlyCollection<EntertainmentView>(views);
			for (int i = 0; i < Entertainments.Count; ++i)
			{
				AddLocationPlaceView(Entertainments[i]);
			}
		}

		public WaiterView Waiter
		{
			get { return waiter; }
			set
			{
				waiter = value;
				// Queue changes of the waiter add or remove the matching queue marks in the UI.
				waiter.Logic.QueuedLocationPlace += OnLocationPlaceEnqueued;
				waiter.Logic.DequeuedLocationPlace += OnLocationPlaceDequeued;
			}
		}

		private void OnLocationPlaceEnqueued(object sender, Events.EventArgs<ILocationPlaceLogic> args)
		{
			uiView.AddLocationPlaceQueueMark(args.Value);
		}
		
		private void OnLocationPlaceDequeued(object sender, Events.EventArgs<ILocationPlaceLogic> args)
		{
			uiView.RemoveLocationPlaceQueueMark(args.Value);
		}
		
		public WallpaperView Wallpaper { get; set; }
		public UpgradableItemView Curtain { get; set; }
		public UpgradableItemView Rug { get; set; }
		public UpgradableItemView CeilingLight { get; set; }
		public UpgradableItemView WallPicture { get; set; }
		public UpgradableItemView SpecialFood { get; set; }

		public TrashBinView TrashBin
		{
			get { return trashBinView; }
			set
			{
				trashBinView = value;
				// Disposing food in the bin costs money (see OnFoodDisposed); the bin is also
				// pressable.
				trashBinView.FoodDisposed += OnFoodDisposed;
				AddLocationPlaceView(trashBinView);
			}
		}

		public CounterView Counter
		{
			get { return counterView; }
			set
			{
				counterView = value;
				AddLocationPlaceView(counterView);
			}
		}

		public TableLayoutView TableLayout
		{
			get { return tableLayoutView; }
			set
			{
				tableLayoutView = value;
				// Picked-up table money feeds OnMoneyPickedUp, which drives the goal effects.
				tableLayoutView.MoneyPickedUp += OnMoneyPickedUp;
				AddLocationPlaceView(tableLayoutView);
			}
		}

		public CashRegisterView CashRegister
		{
			get { return cashRegisterView; }
			set
			{
				cashRegisterView = value;
				// Reads the goal from logic, so it relies on Awake having already set the logic
				// field.
				cashRegisterView.MoneyGoal = this.logic.MoneyGoal;
			}
		}

		public ClockView Clock
		{
			get { return uiView.ClockView; }
			// The clock view is held by the GameUI rather than by this class.
			set { uiView.ClockView = value; }
		}
		
		public SkyController SkyController
		{
			set { this.skyController = value; }
		}

		public LocationPlaceView EntrancePlace
		{
			get	{ return entrancePlace;	}
			set
			{
				entrancePlace = value;
				AddLocationPlaceView(entrancePlace);
			}
		}
		
		public void AddLocationPlaceView(ILocationPlaceView view)
		{
			// Registering a view again is ignored, so the same view may be offered through several
			// setters.
			if (this.locationPlaces.Contains(view)) {
				return;
			}
			
			this.locationPlaces.Add(view);
			
			// Re-sorts after every add, by descending PressPriority. List.Sort is not stable, so
			// places with equal priority may change relative order.
			this.locationPlaces.Sort((ILocationPlaceView a, ILocationPlaceView b) => {
				if (a.PressPriority == b.PressPriority) {
					return 0;
				} else {
					return a.PressPriority > b.PressPriority ? -1 : 1;
				}
			});
		}

		public GameUI UIView { get { return uiView; } }

		private void OnFoodDisposed(object sender, Events.EventArgs<int, Vector3> args)
		{
			// Removes Value1 from earned money and updates the register at once. A negative amount
			// is then shown at world position Value2.
			logic.MoneyEarned -= args.Value1;
			CashRegister.MoneyEarned = logic.MoneyEarned;
			SoundManager.Instance.PlayFx("SoundFx/trashcan", false);
			MoneyAmountAnimationController money = Game.Gfx.AnimationControllerBase.Create<Game.Gfx.MoneyAmountAnimationController>();
			money.Setup(-args.Value1, args.Value2);
		}

		private void OnMoneyPickedUp(object sender, Events.EventArgs<int, Vector3> args)
		{
			// The money is added to the logic right away. The register display catches up only
			// when the coin animation ends, in OnMoneyEarnedEffectCompleted.
			logic.MoneyEarned += args.Value1;
			
			// Both thresholds are checked on the same pickup, so one crossing both queues
			// GoalEarned first and ExpertGoalEarned second.
			if (logic.MoneyEarned >= logic.MoneyGoal && !goalEarnedEffectEnqueued) {
				goalEarnedEffectEnqueued = true;
				EnqueueCompletionEffect(CompletionEffectType.GoalEarned);
			}
			
			if (logic.MoneyEarned >= logic.MoneyExpertGoal && !expertGoalEarnedEffectEnqueued) {
				expertGoalEarnedEffectEnqueued = true;
				EnqueueCompletionEffect(CompletionEffectType.ExpertGoalEarned);
			}

			MoneyCoinAnimationController money = Game.Gfx.AnimationControllerBase.Create<Game.Gfx.MoneyCoinAnimationController>();
			money.Setup(args.Value2, this.CashRegister.EarnedEffectEndPosition, OnMoneyEarnedEffectCompleted);

			moneyPickedUpEffectCount++;
		}
		
		private void OnMoneyEarnedEffectCompleted()
		{
			CashRegister.MoneyEarned = logic.MoneyEarned;
			moneyPickedUpEffectCount--;
		}

		private void EnqueueCompletionEffect(CompletionEffectType effectType)
		{
			completionEffectQueue.Enqueue(effectType);
			ProcessCompletionEffectQueue();
		}

		private void ProcessCompletionEffectQueue()
		{
			// Returns while an effect is playing. OnEffectAnimationControllerCompleted decrements
			// the count and calls back here, so queued effects play one after another.
			if (completionEffectQueue.Count == 0 || completionEffectCount > 0) {
				return;
			}
			
			completionEffectCount++;
			
			CompletionEffectType queuedEffectType = completionEffectQueue.Dequeue();

			switch (queuedEffectType) {
			case CompletionEffectType.GoalEarned:
				ShowGoalEarnedEffect(false);
				// After the base goal, the register switches to the expert tab and target.
				CashRegister.ShowExpertGoalTab();
				CashRegister.MoneyGoal = logic.MoneyExpertGoal;
				break;
			case CompletionEffectType.ExpertGoalEarned:
				ShowGoalEarnedEffect(true);
				break;
			case CompletionEffectType.ChallengeCompleted:
				ShowChallengeCompletedEffect();
				break;
			}
		}

		private void ShowGoalEarnedEffect(bool isExpert)
		{
			SoundManager.Instance.PlayFx(isExpert ? "SoundFx/expert_goal_met" : "SoundFx/goal_met", false);
			
			string completionEffectText = LocalizationManager.String(isExpert ? "EXPERT_GOAL_MET" : "GOAL_MET");
			
			CompletionEffectAnimationController effectController = gameObject.AddComponent<CompletionEffectAnimationController>();
			effectController.Setup(completionEffectText, isExpert);
			effectController.Completed += OnEffectAnimationControllerCompleted;
			
			Bounds? cashRegisterViewBounds = GameObjectUtil.GetBounds(CashRegister.gameObject);
			// The star burst is skipped when no bounds can be found for the cash register object.
			if (cashRegisterViewBounds.HasValue) {
				GfxManager.Instance.CreateStarBurstParticle(cashRegisterViewBounds.Value.center, App.AppQualityOptions.SmallStarBurstParticleCount);
			}
		}

		private void ShowChallengeCompletedEffect()
		{
			SoundManager.Instance.PlayFx("SoundFx/challenge_complete", false);
			
			uiView.ShowChallengeCompletedEffect();
			
			string completionEffectText = LocalizationManager.String("CHALLENGE_COMPLETE");
			CompletionEffectAnimationController effectController = gameObject.AddComponent<CompletionEffectAnimationController>();
			effectController.Setup(completionEffectText, false);	
			effectController.Completed += OnEffectAnimationControllerCompleted;
		}

		private void OnEffectAnimationControllerCompleted(object sender, System.EventArgs args)
		{
			(sender as CompletionEffectAnimationController).Completed -= OnEffectAnimationControllerCompleted;
			completionEffectCount--;
			ProcessCompletionEffectQueue();
		}

		public void Dispose()
		{
			// Only the GameUI is disposed here; handlers attached to logic and item events stay
			// attached.
			uiView.Dispose();
		}

		#endregion
	}
}
