using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Game.Boosters;
using Game.CutScenes;
using Game.Gfx;
using global::Gfx;
using UI;
using UnityDI;
using UnityEngine;
using Game.LocationItems;
using Configs;
using Game.Characters;
using Achievements;
using Events;
using Saves;
using Utils;
using Game.ForcedShopHints;
using Game.Challenges;

namespace Game.Core
{
	/// <summary>
	/// Runs one day at a location: Setup prepares the day, StartPlaying applies upgrades, boosters
	/// and a challenge, and Update then counts down the clock, spawns customer groups and completes
	/// the day. Setup must run before StartPlaying, because StartPlaying acts only in the Starting
	/// state that Setup sets.
	/// </summary>
	public class LocationLogic : MonoBehaviour, IDisposable, ICustomerPropsProvider
	{
		/// <summary>
		/// Raised at the start of every Update call, before boosters and play logic run.
		/// </summary>
		public event EventHandler Updated;
		/// <summary>
		/// Raised once, on the frame the day clock reaches zero.
		/// </summary>
		public event EventHandler TimeOut;
		/// <summary>
		/// Raised by the State setter, and only when the value actually changes.
		/// </summary>
		public event EventHandler StateChanged;
		/// <summary>
		/// Raised every PickUpMoneyRequestDelay seconds after time is out and all customers have
		/// left, while some table still holds money.
		/// </summary>
		public event EventHandler<Events.EventArgs<TableLogic>> PickUpMoneyRequested;

		public enum GameState
		{
			Initial,
			Starting,
			ShowingPurchases,
			Started,
			Playing,
			Paused,
			Completed,
			CompletedCutScene,
		}
		
		[Dependency] public GameObjectFactory GOFactory { get; set; }
		[Dependency] public DayOptions DayOptions { get; set; }
		
		/// <summary>
		/// Seconds between two pick-up-money requests at the end of the day.
		/// </summary>
		public const float PickUpMoneyRequestDelay = 6f;

		/// <summary>
		/// Shared queue positions that new groups are placed into and that MoveCustomerQueue
		/// advances.
		/// </summary>
		private CustomerQueue customerQueue;
		/// <summary>
		/// Both exit places are built from the same CustomerExit config but are separate instances,
		/// one for groups leaving the queue and one for groups leaving a table.
		/// </summary>
		private ILocationPlaceLogic customerQueueExitPlace;
		private ILocationPlaceLogic customerTableExitPlace;
		/// <summary>
		/// Every group currently in the location; a group is added in AddCustomerGroup and removed
		/// when it raises AllLeftLocation.
		/// </summary>
		private List<ICustomerGroup> customerGroups = new List<ICustomerGroup>();
		/// <summary>
		/// The group the player picked in the queue; it stays set until it is seated at a table or
		/// leaves the queue.
		/// </summary>
		private ICustomerGroup selectedCustomerGroup;
		/// <summary>
		/// Decides per new group whether it is a couple, drawing from the pattern built in Setup.
		/// </summary>
		private RandomSequence<bool> customerCoupleSequence;
		private RandomSequence<CharacterConfig> customerConfigSequence;
		private RandomSequence<string> foodIdSequence;
		private List<BoosterBase> boosters = new List<BoosterBase>();
		private float timeLeft;
		private int moneyEarned;
		/// <summary>
		/// Seconds since the last group was added; a group may appear once this reaches
		/// CustomerAppearDelay.
		/// </summary>
		private float customerAppearTime;
		/// <summary>
		/// Groups that boosters allow to appear after time runs out; it is counted down only when a
		/// group is really added after time-out.
		/// </summary>
		private int extraCustomerGroupCount;
		private GameState state;
		private Tutorials.TutorialBase tutorial;
		/// <summary>
		/// Set once any customer leaves having lost patience, and passed into DayResult.
		/// </summary>
		private bool customerLostPatience;
		private HashSet<ShopItemType> purchasedItemTypes = new HashSet<ShopItemType>();
		private HashSet<string> purchasedEntertainmentItemIds = new HashSet<string>();
		/// <summary>
		/// Time accumulated toward the next pick-up-money request; it is reset to 0 after each
		/// interval.
		/// </summary>
		private float pickUpMoneyRequestTime;
		private CutSceneBase dayStartedCutScene;
		private CutSceneBase dayCompletedCutScene;
		
		public CounterLogic Counter { get; set; }
		public TableLayoutLogic TableLayout { get; set; }
		public ClockLogic Clock { get; set; }
		public IUpgradableItemLogic Curtain { get; set; }
		public IUpgradableItemLogic Rug { get; set; }
		public IUpgradableItemLogic CeilingLight { get; set; }
		public IUpgradableItemLogic WallPicture { get; set; }
		public IUpgradableItemLogic TrashBin { get; set; }
		public IUpgradableItemLogic SpecialFood { get; set; }
		public WaiterLogic Waiter { get; set; }
		public IList<IFixableItemLogic> FixableItems { get; set; }
		public IList<EntertainmentLogic> Entertainments { get; private set; }
		
		public void AddEntertainments(EntertainmentLogic[] logics)
		{
			this.Entertainments = new ReadOnlyCollection<EntertainmentLogic>(logics);
		}

		/// <summary>
		/// Handles a tap on a place and returns whether the tap was consumed; a null place returns
		/// false.
		/// </summary>
		public bool SelectLocationPlace(ILocationPlaceLogic locationPlace)
		{
			if (locationPlace == null)
			{
				return false;
			}
			
			// On a table, the selected queue group is seated if possible; a successful seating
			// clears the selection and advances the queue, while any other case sends the waiter
			// to the table.
			if (locationPlace is TableLogic)
			{
				var isCustomerGroupSeated = this.selectedCustomerGroup != null && (locationPlace as TableLogic).SeatCustomerGroup(this.selectedCustomerGroup);
				
				if (isCustomerGroupSeated)
				{
					this.selectedCustomerGroup = null;
					this.MoveCustomerQueue();
				}
				else
				{
					this.Waiter.GoToLocationPlace(locationPlace);
				}
			}
			else if (locationPlace is EntranceLogic)
			{
				// Tapping the entrance asks groups, from the most recently added back to the
				// first, to select themselves; the first group that accepts ends the search with
				// true.
				for (var i = this.customerGroups.Count - 1; i >= 0; i--)
				{
					var selectCustomerGroup = this.customerGroups[i].SelectInQueue();
					if (selectCustomerGroup)
					{
						return true;
					}
				}

				return false;
			}
			else
			{
				this.Waiter.GoToLocationPlace(locationPlace);
			}

			return true;
		}
		
		/// <summary>
		/// Advances the queue model first, then tells every group to walk to its new queue place,
		/// so the groups follow the updated positions.
		/// </summary>
		private void MoveCustomerQueue()
		{
			this.customerQueue.Move();
			
			for (var i = 0; i < this.customerGroups.Count; i++)
			{
				this.customerGroups[i].AllMoveToNextQueuePlace();
			}
		}

		private void OnCustomerOrderMade(object sender, EventArgs<CustomerLogic> args)
		{
			this.Counter.EnqueueFood(args.Value.FoodId);
		}
		
		private void OnCustomerOrderServed(object sender, EventArgs<CustomerLogic> args)
		{
			AchievementManager.Instance.CustomerServed(args.Value);
			
			if (this.Challenge != null)
			{
				this.Challenge.CustomerServed(args.Value);
			}
		}

		/// <summary>
		/// The setter ignores assignments of the current value, so StateChanged fires only on real
		/// transitions.
		/// </summary>
		public GameState State
		{
			get { return this.state; }
			private set
			{
				if (this.state != value)
				{
					this.state = value;
					this.StateChanged(this, EventArgs.Empty);
				}
			}
		}
		
		private bool IsDayCompleted
		{
			get { return this.timeLeft <= 0 && this.customerGroups.Count == 0 && this.TableLayout.AllTablesEmpty; }
		}
		
		/// <summary>
		/// The share of the day still left, falling from 1 at the start to 0 at time-out; for
		/// example, 30 s left of 120 gives 0.25.
		/// </summary>
		public float TimeProgress
		{
			get { return this.timeLeft / DayDuration; }
		}
		
		/// <summary>
		/// Starts at 120 seconds in Setup and grows by each booster's ExtraTime.
		/// </summary>
		public float DayDuration { get; private set; }
		
		public int MoneyGoal
		{
			get { return this.DayOptions.DayConfig.Goal; }
		}
		
		public int MoneyExpertGoal
		{
			get { return this.DayOptions.DayConfig.ExpertGoal; }
		}
		
		public int MoneyEarned
		{
			get { return this.moneyEarned; }
			// Negative values are clamped, so setting -5 stores 0.
			set { this.moneyEarned = value > 0 ? value : 0; }
		}
		
		public IList<BoosterBase> Boosters
		{
			// Returns a read-only view; boosters are added only through CreateBoosters.
			get { return this.boosters.AsReadOnly(); }
		}
		
		public ChallengeBase Challenge { get; private set; }
		
		public int AddedCustomerGroupCount { get; private set; }
		
		public bool HasCustomers
		{
			get { return this.customerGroups.Count > 0; }
		}
		
		public DayResult DayResult { get; private set; }
		public ForcedShopHintBase ForcedShopHint { get; private set; }

		public float CustomerPatienceDelay { get; private set; }
		public float CustomerEatingDelay { get; set; }
		public bool ForceCustomerBestMood { get; set; }
		public bool ForceCustomerBestMoodInQueue { get; set; }
		public int AddFoodPrice { get; private set; }
		/// <summary>
		/// The first booster that offers a food id overrides the random food sequence; the sequence
		/// is used only when no booster returns a non-null id.
		/// </summary>
		public string NextFoodId
		{
			get
			{
				for (var i = 0; i < this.boosters.Count; i++)
				{
					var nextFoodId = this.boosters[i].NextFoodId;
					if (nextFoodId != null)
					{
						return nextFoodId;
					}
				}
				return this.foodIdSequence.Next;
			}
		}
		
		/// <summary>
		/// Resets per-day values and builds the random sequences, queue and exit places from the
		/// day and location configs, then enters Starting.
		/// </summary>
		public void Setup()
		{
			this.AddedCustomerGroupCount = 0;
			this.MoneyEarned = 0;
			this.timeLeft = this.DayDuration = 120;
			this.CustomerEatingDelay = 5;
			this.ForceCustomerBestMood = false;
			this.ForceCustomerBestMoodInQueue = false;

			// A tutorial is created only when the day config names one and the profile has not yet
			// shown it for the current day.
			if (!String.IsNullOrEmpty(this.DayOptions.DayConfig.TutorialTypeName) && !UserProfile.Current.IsTutorialShown(UserProfile.Current.DayId))
			{
				this.tutorial = ReflectionUtil.CreateInstance(this.DayOptions.DayConfig.TutorialTypeName, this) as Tutorials.TutorialBase;
			}
			
			this.Challenge = this.DayOptions.DayConfig.Challenge != null ? ChallengeFactory.Create(this.DayOptions.DayConfig.Challenge, this) : null;
			
			this.ForcedShopHint = !String.IsNullOrEmpty(this.DayOptions.DayConfig.ForcedShopHintTypeName) ? ReflectionUtil.CreateInstance(this.DayOptions.DayConfig.ForcedShopHintTypeName) as ForcedShopHintBase : null;
			
			this.customerConfigSequence = new RandomSequence<CharacterConfig>();
			var customerIds = this.DayOptions.DayConfig.CustomerIds;
			for (var i = 0; i < customerIds.Count; i++)
			{
				var customerConfig = ConfigFactory.Instance.GetConfig<CharacterConfig>(customerIds[i]);
				this.customerConfigSequence.Add(customerConfig);
			}

			this.foodIdSequence = new RandomSequence<string>(this.DayOptions.DayConfig.FoodIds);

			this.customerQueue = new CustomerQueue(this.DayOptions.LocationConfig.CustomerQueue);
			this.customerQueueExitPlace = new CustomerGroupPlace(this.DayOptions.LocationConfig.CustomerExit);
			this.customerTableExitPlace = new CustomerGroupPlace(this.DayOptions.LocationConfig.CustomerExit);
			
			// Builds a pattern whose share of true entries approximates the couple chance; a
			// chance of 0 or less gives only false and a chance of 1 or more gives only true.
			var pattern = new List<bool>();
			var couple = this.DayOptions.DayConfig.CustomerCoupleAppearChance;
			if (couple <= 0)
			{
				pattern.Add(false);
			}
			else if (couple >= 1)
			{
				pattern.Add(true);
			}
			else
			{
				// Below one half, the pattern has a single true among round(1/chance) entries; for
				// 0.25 that gives 4 entries, [true, false, false, false].
				if (couple < 0.5f)
				{
					var count = Math.Max(1, Mathf.RoundToInt(1 / couple));
					pattern.Capacity = count;
					for (var i = 0; i < count; i++)
					{
						pattern.Add(i == 0);
					}
				}
				else
				{
					// From one half up, the pattern has a single false among round(1/(1-chance))
					// entries; for 0.75 that gives 4 entries, [false, true, true, true].
					var count = Math.Max(1, Mathf.RoundToInt(1 / (1 - couple)));
					pattern.Capacity = count;
					for (var i = 0; i < count; i++)
					{
						pattern.Add(i != 0);
					}
				}
			}
			
			this.customerCoupleSequence = new RandomSequence<bool>(pattern);

			this.State = GameState.Starting;
		}
		
		/// <summary>
		/// Acts only in the Starting state, so a repeated call after play has begun does nothing.
		/// </summary>
		public void StartPlaying(IList<string> boosterIds)
		{
			if (this.State == GameState.Starting)
			{
				TableLayout.WaiterArrived += this.OnWaiterArrivedAtTable;

				var specialFoodUpgradeId = this.DayOptions.LocationConfig.SpecialFoodUpgradeId;
				// The location's special food joins the random food pool only when its upgrade has
				// been bought (level not 0).
				if (UserProfile.Current.GetItemUpgradeLevel(specialFoodUpgradeId) != 0)
				{
					this.foodIdSequence.Add(this.DayOptions.LocationConfig.SpecialFoodId);
				}

				this.Counter.CreatePlaces();
				// Must run before CreateBoosters, because ApplyUpgradeModifiers resets
				// CustomerPatienceDelay and AddFoodPrice, which the booster step then multiplies
				// and adds to.
				this.ApplyUpgradeModifiers();
				if (boosterIds != null && boosterIds.Count > 0)
				{
					this.CreateBoosters(boosterIds);
				}

				if (Challenge != null)
				{
					this.Challenge.Start();
					this.Challenge.ProgressChanged += this.OnChallengeProgressChanged;
					// The challenge modifier is multiplied in last and divided out again in
					// OnChallengeProgressChanged once the challenge is completed.
					this.CustomerPatienceDelay = this.CustomerPatienceDelay * Challenge.CustomerPatienceModifier;
				}
				
				// The stats call takes exactly three booster slots; missing slots are passed as
				// null.
				var booster0 = boosterIds != null && boosterIds.Count > 0 ? boosterIds[0] : null;
				var booster1 = boosterIds != null && boosterIds.Count > 1 ? boosterIds[1] : null;
				var booster2 = boosterIds != null && boosterIds.Count > 2 ? boosterIds[2] : null;
				StatUtil.DayStart(UserProfile.Current.DayId, booster0, booster1, booster2, UserProfile.Current.EntertainmentId_0, UserProfile.Current.EntertainmentId_1, UserProfile.Current.EntertainmentId_2);

				// Starting one second short of the delay makes the first group appear about one
				// second after play begins.
				this.customerAppearTime = this.DayOptions.DayConfig.CustomerAppearDelay - 1;

				var dayStartedCutSceneTypeName = this.DayOptions.DayConfig.StartedCutSceneTypeName;
				if (!String.IsNullOrEmpty(dayStartedCutSceneTypeName))
				{
					this.dayStartedCutScene = (CutSceneBase)Utils.ReflectionUtil.CreateInstance(dayStartedCutSceneTypeName, this);
					this.dayStartedCutScene.Completed += this.OnDayStartedCutSceneCompleted;

					// A cut scene that reports itself skipped is finished at once; otherwise play
					// waits for its Completed event.
					if (this.dayStartedCutScene.IsSkipped)
					{
						this.CompleteDayStartedCutScene();
					}
				}
				else
				{
					this.PreStartPlaying();
				}
			}
		}
		
		/// <summary>
		/// Reverses the challenge's patience modifier once the challenge completes, and
		/// unsubscribes so the division happens only once.
		/// </summary>
		private void OnChallengeProgressChanged(object sender, EventArgs args)
		{
			if (this.Challenge.IsCompleted)
			{
				this.Challenge.ProgressChanged -= this.OnChallengeProgressChanged;
				this.CustomerPatienceDelay = this.CustomerPatienceDelay / Challenge.CustomerPatienceModifier;
			}
		}
		
		private void OnDayStartedCutSceneCompleted(object sender, EventArgs args)
		{
			this.CompleteDayStartedCutScene();
		}
		
		/// <summary>
		/// Unsubscribes and disposes the start cut scene before continuing, so its Completed event
		/// cannot start play a second time.
		/// </summary>
		private void CompleteDayStartedCutScene()
		{
			this.dayStartedCutScene.Completed -= this.OnDayStartedCutSceneCompleted;
			this.dayStartedCutScene.Dispose();
			this.dayStartedCutScene = null;

			PreStartPlaying();
		}
		
		/// <summary>
		/// Waits in ShowingPurchases when anything was bought: either a non-entertainment item
		/// type, or an entertainment whose config id is placed in this location. In that case
		/// ReallyStartPlaying must be called from outside.
		/// </summary>
		private void PreStartPlaying()
		{
			var hasPurchases = false;
			if (this.purchasedItemTypes.Count > 0)
			{
				hasPurchases = true;
			}
			else
			{
				for (var i = 0; i < this.Entertainments.Count(); i++)
				{
					if (this.purchasedEntertainmentItemIds.Contains(this.Entertainments[i].ConfigId))
					{
						hasPurchases = true;
						break;
					}
				}
			}

			if (hasPurchases)
			{
				this.State = GameState.ShowingPurchases;
			}
			else
			{
				this.ReallyStartPlaying();
			}
		}
		
		/// <summary>
		/// Passes through Started into Playing, so StateChanged fires for both states.
		/// </summary>
		public void ReallyStartPlaying()
		{
			this.State = GameState.Started;
			this.State = GameState.Playing;
			this.Waiter.CanSleep = true;
			this.SetEntertainmentsCanPlaySoundFx(true);
		}

		/// <summary>
		/// Entertainments are recorded by item id, and every other purchase only by its item type.
		/// </summary>
		public void OnUpgradePurchased(ShopItemType itemType, string itemId)
		{
			if (itemType == ShopItemType.Entertainment)
			{
				this.purchasedEntertainmentItemIds.Add(itemId);
			}
			else
			{
				this.purchasedItemTypes.Add(itemType);
			}
		}

		public HashSet<ShopItemType> PurchasedItemTypes
		{
			get { return this.purchasedItemTypes; }
		}
		
		public HashSet<string> PurchasedEntertainmentItemIds
		{
			get { return this.purchasedEntertainmentItemIds; }
		}
		
		private void OnWaiterArrivedAtTable(object sender, EventArgs args)
		{
			if (this.Challenge != null)
			{
				this.Challenge.WaiterArrivedAtTable(sender as TableLogic);
			}
		}
		
		/// <summary>
		/// Patience delay is the day's base value times each item's current upgrade modifier, and
		/// the food price bonus is the sum of their bonuses; for example, base 20 with modifiers
		/// 1.1 and 1.2 gives 26.4.
		/// </summary>
		private void ApplyUpgradeModifiers()
		{
			this.CustomerPatienceDelay = this.DayOptions.DayConfig.CustomerPatienceDelay;
			this.AddFoodPrice = 0;
			
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.CeilingLight.GetUpgradeConfig(false).CustomerPatienceModifier;
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.Counter.GetUpgradeConfig(false).CustomerPatienceModifier;
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.Curtain.GetUpgradeConfig(false).CustomerPatienceModifier;
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.Rug.GetUpgradeConfig(false).CustomerPatienceModifier;
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.TableLayout.TableUpgradeLogic.GetUpgradeConfig(false).CustomerPatienceModifier;
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.TableLayout.ChairUpgradeLogic.GetUpgradeConfig(false).CustomerPatienceModifier;
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.TableLayout.DecorationUpgradeLogic.GetUpgradeConfig(false).CustomerPatienceModifier;
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.TableLayout.GetUpgradeConfig(false).CustomerPatienceModifier;
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.TrashBin.GetUpgradeConfig(false).CustomerPatienceModifier;
			this.CustomerPatienceDelay = this.CustomerPatienceDelay * this.WallPicture.GetUpgradeConfig(false).CustomerPatienceModifier;
			
			this.AddFoodPrice = this.AddFoodPrice + this.CeilingLight.GetUpgradeConfig(false).AddFoodPrice;
			this.AddFoodPrice = this.AddFoodPrice + this.Counter.GetUpgradeConfig(false).AddFoodPrice;
			this.AddFoodPrice = this.AddFoodPrice + this.Curtain.GetUpgradeConfig(false).AddFoodPrice;
			this.AddFoodPrice = this.AddFoodPrice + this.Rug.GetUpgradeConfig(false).AddFoodPrice;
			this.AddFoodPrice = this.AddFoodPrice + this.TableLayout.TableUpgradeLogic.GetUpgradeConfig(false).AddFoodPrice;
			this.AddFoodPrice = this.AddFoodPrice + this.TableLayout.ChairUpgradeLogic.GetUpgradeConfig(false).AddFoodPrice;
			this.AddFoodPrice = this.AddFoodPrice + this.TableLayout.DecorationUpgradeLogic.GetUpgradeConfig(false).AddFoodPrice;
			this.AddFoodPrice = this.AddFoodPrice + this.TableLayout.GetUpgradeConfig(false).AddFoodPrice;
			this.AddFoodPrice = this.AddFoodPrice + this.TrashBin.GetUpgradeConfig(false).AddFoodPrice;
			this.AddFoodPrice = this.AddFoodPrice + this.WallPicture.GetUpgradeConfig(false).AddFoodPrice;
			
			var entertainmentIds = this.DayOptions.EntertainmentIds;
			for (var i = 0; i < entertainmentIds.Count; i++)
			{
				// Empty entertainment slots are skipped.
				if (!String.IsNullOrEmpty(entertainmentIds[i]))
				{
					var entertainmentConfig = ConfigFactory.Instance.GetConfig<EntertainmentConfig>(entertainmentIds[i]);
					this.CustomerPatienceDelay = this.CustomerPatienceDelay * entertainmentConfig.CustomerPatienceModifier;
					this.AddFoodPrice = this.AddFoodPrice + entertainmentConfig.AddFoodPrice;
				}
			}
		}
		
		/// <summary>
		/// Non-activatable boosters are inserted at the front and activatable ones appended, so the
		/// former are asked first in NextFoodId. Each booster also scales patience, adds food
		/// price, lengthens both DayDuration and timeLeft, and adds extra post-time-out groups.
		/// </summary>
		public void CreateBoosters(IList<string> boosterIds)
		{
			for (var i = 0; i < boosterIds.Count; i++)
			{
				if (!String.IsNullOrEmpty(boosterIds[i]))
				{
					var booster = BoosterFactory.Create(boosterIds[i], this);
					if (booster is ActivatableBoosterBase)
					{
						this.boosters.Add(booster);
					}
					else
					{
						this.boosters.Insert(0, booster);
					}

					this.CustomerPatienceDelay = this.CustomerPatienceDelay * booster.CustomerPatienceModifier;
					this.AddFoodPrice = this.AddFoodPrice + booster.AddFoodPrice;

					this.DayDuration += booster.ExtraTime;
					this.timeLeft += booster.ExtraTime;

					this.extraCustomerGroupCount += booster.ExtraCustomerGroupCount;
				}
			}
		}
		
		/// <summary>
		/// Works only while Playing and active; deactivating the GameObject stops Unity from
		/// calling Update, so the clock and spawning freeze with everything else.
		/// </summary>
		public void Pause()
		{
			if (this.State == GameState.Playing && this.gameObject.activeInHierarchy)
			{
				this.State = GameState.Paused;
				this.gameObject.SetActive(false);
				GfxManager.Instance.Pause();
				AnimationControllerBase.PauseAll();
				this.SetEntertainmentsCanPlaySoundFx(false);
				this.Waiter.Pause();
				this.Clock.Pause();
				for (var i = 0; i < this.customerGroups.Count; i++)
				{
					this.customerGroups[i].Pause();
				}
			}
		}
		
		/// <summary>
		/// Mirrors Pause, and only from Paused with the GameObject inactive.
		/// </summary>
		public void Unpause()
		{
			if (this.State == GameState.Paused && !this.gameObject.activeInHierarchy)
			{
				this.State = GameState.Playing;
				this.gameObject.SetActive(true);
				GfxManager.Instance.Unpause();
				AnimationControllerBase.UnpauseAll();
				this.SetEntertainmentsCanPlaySoundFx(true);
				this.Waiter.Unpause();
				this.Clock.Unpause();
				for (var i = 0; i < this.customerGroups.Count; i++)
				{
					this.customerGroups[i].Unpause();
				}
			}
		}
		
		private void Update()
		{
			this.Updated(this, EventArgs.Empty);
			// Boosters update on every frame the component runs, whatever the state; play logic
			// runs only while Playing.
			for (var i = 0; i < this.boosters.Count; i++)
			{
				this.boosters[i].Update();
			}
			
			if (this.State == GameState.Playing)
			{
				if (this.Challenge != null)
				{
					this.Challenge.Update();
				}
				this.UpdatePlaying();
			}
		}
		
		/// <summary>
		/// Counts down the clock, spawns groups while time remains or extra groups are pending, and
		/// after that waits for tables to empty before completing the day.
		/// </summary>
		private void UpdatePlaying()
		{
			this.Counter.UpdateLogic();

			if (this.timeLeft > 0)
			{
				// The clock stands still while a tutorial is active.
				if (this.tutorial == null || !this.tutorial.IsActive)
				{
					this.timeLeft -= Time.deltaTime;
					if (this.timeLeft <= 0)
					{
						// Clamped to 0 so TimeOut fires on one frame only; the next frames skip
						// this branch.
						this.timeLeft = 0;
						this.TimeOut(this, EventArgs.Empty);
					}
				}
			}
			
			if (this.timeLeft > 0 || this.extraCustomerGroupCount > 0)
			{
				this.customerAppearTime += Time.deltaTime;
				// A new group is held back until the appear delay has passed, while the group
				// count is at the day's maximum, or while the tutorial forbids new customers.
				var restrictAddingCustomerGroup = this.customerAppearTime < this.DayOptions.DayConfig.CustomerAppearDelay || this.customerGroups.Count == this.DayOptions.DayConfig.CustomerGroupCountMax || this.tutorial != null && this.tutorial.RestrictAddingCustomers;
				if (!restrictAddingCustomerGroup)
				{
					this.customerAppearTime = 0;
					
					var addedCustomerGroupCount = this.AddedCustomerGroupCount;
					this.AddCustomerGroup();
					
					// After time-out an extra group is used up only if AddCustomerGroup really
					// added one; it adds none when the queue has no free place. With 2 extra
					// groups, two more groups arrive after time-out.
					if (this.timeLeft <= 0 && this.AddedCustomerGroupCount > addedCustomerGroupCount)
					{
						this.extraCustomerGroupCount--;
					}
				}
			}
			else if (this.timeLeft <= 0 && this.customerGroups.Count == 0)
			{
				if (TableLayout.AllTablesEmpty)
				{
					// CompleteDay moves the state out of Playing, so this frame is the last
					// UpdatePlaying call.
					this.CompleteDay();
				}
				else
				{
					this.pickUpMoneyRequestTime += Time.deltaTime;
					// The first request comes after more than 6 s of waiting, and each later one
					// after another full interval.
					if (this.pickUpMoneyRequestTime > PickUpMoneyRequestDelay)
					{
						this.pickUpMoneyRequestTime = 0;
						var tableWithMoney = TableLayout.TableWithMoney;
						if (tableWithMoney != null)
						{
							this.PickUpMoneyRequested(this, new Events.EventArgs<TableLogic>(tableWithMoney));
						}
					}
				}
			}
			
			if (this.timeLeft <= 0 && this.customerGroups.Count == 0 && this.extraCustomerGroupCount == 0)
			{
				// From this point no more customers can arrive, so the waiter stops fixing items.
				this.Waiter.CanFixItems = false;
			}
		}
		
		/// <summary>
		/// Deactivates all boosters, then either finishes at once or enters CompletedCutScene and
		/// waits for the end cut scene's Completed event.
		/// </summary>
		private void CompleteDay()
		{
			this.Waiter.CanSleep = false;
			for (var i = 0; i < this.boosters.Count; i++)
			{
				this.boosters[i].Deactivate();
			}

			var dayCompletedCutSceneTypeName = this.DayOptions.DayConfig.CompletedCutSceneTypeName;
			if (!String.IsNullOrEmpty(dayCompletedCutSceneTypeName))
			{
				this.dayCompletedCutScene = (CutSceneBase)Utils.ReflectionUtil.CreateInstance(dayCompletedCutSceneTypeName, this);
				this.dayCompletedCutScene.Completed += this.OnDayCompletedCutSceneCompleted;

				if (this.dayCompletedCutScene.IsSkipped)
				{
					this.DoCompleteDay();
				}
				else
				{
					this.State = GameState.CompletedCutScene;
				}
			}
			else
			{
				this.DoCompleteDay();
			}
		}
		
		private void OnDayCompletedCutSceneCompleted(object sender, EventArgs args)
		{
			this.DoCompleteDay();
		}
		
		/// <summary>
		/// The guard keeps the result from being recorded twice once the state is Completed.
		/// </summary>
		private void DoCompleteDay()
		{
			if (this.State == GameState.Completed)
			{
				return;
			}

			var day = UserProfile.Current.DayId;
			var maxCoinAmount = UserProfile.Current.MaxCoinAmount;
			var oldMaxEarned = UserProfile.Current.GetMaxEarned(day);
			var isGoalAchieved = this.MoneyEarned >= this.DayOptions.DayConfig.Goal;
			// A record needs the goal met and an earlier non-zero best; a first completion with
			// oldMaxEarned 0 is never a record.
			var isNewRecord = isGoalAchieved && oldMaxEarned > 0 && this.MoneyEarned > oldMaxEarned;
			var isMasterChallengeAchieved = this.Challenge != null && this.Challenge.IsCompleted;
			UserProfile.Current.SetDayResult(day, this.DayOptions.DayConfig.Goal, this.DayOptions.DayConfig.ExpertGoal, this.MoneyEarned, isMasterChallengeAchieved);
			// The best score is reported only when SetDayResult raised the profile's maximum coin
			// amount above the value read before it.
			if (UserProfile.Current.MaxCoinAmount > maxCoinAmount)
			{
				GamingServiceUtil.ReportBestScore(UserProfile.Current.MaxCoinAmount);
			}
			StatUtil.DayResult(day, isMasterChallengeAchieved, this.MoneyEarned, oldMaxEarned, this.DayOptions.DayConfig.Goal, this.DayOptions.DayConfig.ExpertGoal, UserProfile.Current.CoinAmount, UserProfile.Current.CrystalAmount, UserProfile.Current.StarAmount);

			var activatedBoosterCount = 0;
			for (var i = 0; i < this.boosters.Count; i++)
			{
				var activatableBooster = this.boosters[i] as ActivatableBoosterBase;
				// Non-activatable boosters always count as activated; activatable ones count only
				// if the player activated them.
				if (activatableBooster == null || activatableBooster.IsActivated)
				{
					activatedBoosterCount++;
				}
			}
			
			this.DayResult = new DayResult(this.DayOptions.DayConfig.Goal, this.DayOptions.DayConfig.ExpertGoal, this.MoneyEarned, isNewRecord, this.Challenge, activatedBoosterCount, this.customerLostPatience);

			this.SetEntertainmentsCanPlaySoundFx(false);
			this.State = GameState.Completed;
		}
		
		/// <summary>
		/// Does nothing when the queue returns -1 (no free place). Otherwise it creates customers,
		/// puts them in the queue through the first customer, and takes the group that EnterQueue
		/// produced. The handlers subscribed here are removed again in
		/// OnCustomerGroupAllLeftLocation.
		/// </summary>
		private void AddCustomerGroup()
		{
			var queueIndex = this.customerQueue.RequestPlaceIndex();
			if (queueIndex == -1)
			{
				return;
			}

			var customerLogics = this.CreateCustomers();
			var firstCustomer = customerLogics[0];
			firstCustomer.EnterQueue(this, this.customerQueue, this.customerQueueExitPlace, this.customerTableExitPlace, customerLogics, queueIndex);

			var customerGroup = firstCustomer.Group;
			customerGroup.SelectedInQueue += this.OnCustomerGroupSelectedInQueue;
			customerGroup.AllSeated += this.OnCustomerGroupAllSeated;
			customerGroup.OrderMade += this.OnCustomerOrderMade;
			customerGroup.OrderServed += this.OnCustomerOrderServed;
			customerGroup.AllLeavingQueue += this.OnCustomerGroupAllLeavingQueue;
			customerGroup.AllLeftLocation += this.OnCustomerGroupAllLeftLocation;
			this.customerGroups.Add(customerGroup);

			this.AddedCustomerGroupCount++;

			if (this.tutorial != null)
			{
				this.tutorial.CustomerGroupAdded(customerGroup);
			}
		}
		
		/// <summary>
		/// An active tutorial may force a male-female couple or a single party customer; otherwise
		/// the couple sequence chooses between a couple and a single customer.
		/// </summary>
		private CustomerLogic[] CreateCustomers()
		{
			if (this.tutorial != null && this.tutorial.IsActive)
			{
				if (this.tutorial.ForceCoupleCustomers)
				{
					return this.CreateMaleFemaleCustomerCouple();
				}
				if (this.tutorial.ForcePartyCustomers)
				{
					return this.CreateSinglePartyCustomer();
				}
			}
			
			if (this.customerCoupleSequence.Next)
			{
				return this.CreateCustomerCouple();
			}
			
			return this.CreateSingleCustomer();
		}
		
		/// <summary>
		/// Keeps drawing configs and creates a customer only when it adds a sex not yet present, so
		/// it returns only after drawing both a male and a female config. A config flagged as both
		/// counts as male.
		/// </summary>
		private CustomerLogic[] CreateMaleFemaleCustomerCouple()
		{
			var customers = new CustomerLogic[2];
			var hasMale = false;
			var hasFemale = false;

			for (var i = 0; i < 2;)
			{
				var customerConfig = this.customerConfigSequence.Next;
				var isMale = (customerConfig.Feature & CharacterFeature.Male) == CharacterFeature.Male;
				var isFemale = (customerConfig.Feature & CharacterFeature.Female) == CharacterFeature.Female;
				var isValid = isMale && !hasMale || isFemale && !hasFemale;
				if (isValid)
				{
					var customerGO = this.GOFactory.CreateCustomer(customerConfig);
					var logic = customerGO.GetComponent<CustomerLogic>();
					customers[i] = logic;
					if (isMale)
					{
						hasMale = true;
					}
					else if (isFemale)
					{
						hasFemale = true;
					}

					i++;
				}
			}

			return customers;
		}
		
		/// <summary>
		/// Draws configs until one with the Party feature appears, and creates only that one.
		/// </summary>
		private CustomerLogic[] CreateSinglePartyCustomer()
		{
			CustomerLogic logic;
			while (true)
			{
				var customerConfig = this.customerConfigSequence.Next;
				var isParty = (customerConfig.Feature & CharacterFeature.Party) == CharacterFeature.Party;
				if (isParty)
				{
					var customerGO = this.GOFactory.CreateCustomer(customerConfig);
					logic = customerGO.GetComponent<CustomerLogic>();

					break;
				}
			}

			return new[] {logic};
		}
		
		/// <summary>
		/// Allows at most one Party customer per couple; a second party config is drawn and dropped
		/// without creating a GameObject.
		/// </summary>
		private CustomerLogic[] CreateCustomerCouple()
		{
			var customers = new CustomerLogic[2];
			var hasPartyCustomer = false;
			
			for (var i = 0; i < 2;)
			{
				var customerConfig = this.customerConfigSequence.Next;
				var isParty = (customerConfig.Feature & CharacterFeature.Party) == CharacterFeature.Party;
				var isValid = !isParty || !hasPartyCustomer;
				if (isValid)
				{
					var customerGO = this.GOFactory.CreateCustomer(customerConfig);
					var logic = customerGO.GetComponent<CustomerLogic>();
					customers[i] = logic;
					if (isParty)
					{
						hasPartyCustomer = true;
					}
					
					i++;
				}
			}
			
			return customers;
		}
		
		private CustomerLogic[] CreateSingleCustomer()
		{
			var customerConfig = this.customerConfigSequence.Next;
			var customerGO = this.GOFactory.CreateCustomer(customerConfig);
			var logic = customerGO.GetComponent<CustomerLogic>();
			
			return new[] { logic };
		}
		
		/// <summary>
		/// A group leaving the queue can no longer be seated, so the selection is cleared if it
		/// pointed to that group; the queue then advances to fill the gap.
		/// </summary>
		private void OnCustomerGroupAllLeavingQueue(object sender, EventArgs args)
		{
			if (this.selectedCustomerGroup == sender)
			{
				this.selectedCustomerGroup = null;
			}

			this.MoveCustomerQueue();
		}
		
		private void OnCustomerGroupAllSeated(object sender, EventArgs args)
		{
			AchievementManager.Instance.CustomerGroupSeated((ICustomerGroup)sender);
			
			if (this.Challenge != null)
			{
				this.Challenge.CustomerGroupSeated((ICustomerGroup)sender);
			}
		}
		
		private void OnCustomerGroupSelectedInQueue(object sender, EventArgs args)
		{
			this.selectedCustomerGroup = (ICustomerGroup)sender;
		}
		
		/// <summary>
		/// Removes the group, unsubscribes every handler added in AddCustomerGroup, and returns
		/// each customer's GameObject to the factory, noting any customer who had lost patience.
		/// </summary>
		private void OnCustomerGroupAllLeftLocation(object sender, EventArgs args)
		{
			var customerGroup = (ICustomerGroup)sender;
			this.customerGroups.Remove(customerGroup);
			customerGroup.SelectedInQueue -= this.OnCustomerGroupSelectedInQueue;
			customerGroup.AllSeated -= this.OnCustomerGroupAllSeated;
			customerGroup.OrderMade -= this.OnCustomerOrderMade;
			customerGroup.OrderServed -= this.OnCustomerOrderServed;
			customerGroup.AllLeavingQueue -= this.OnCustomerGroupAllLeavingQueue;
			customerGroup.AllLeftLocation -= this.OnCustomerGroupAllLeftLocation;
			
			var customers = customerGroup.Customers;
			for (var i = 0; i < customers.Length; i++)
			{
				this.GOFactory.ReleaseCustomer(customers[i].gameObject);

				if (customers[i].IsPatienceLost)
				{
					this.customerLostPatience = true;
				}
			}
		}
		
		private void SetEntertainmentsCanPlaySoundFx(bool canPlaySoundFx)
		{
			for (var i = 0; i < this.Entertainments.Count; i++)
			{
				this.Entertainments[i].CanPlaySoundFx = canPlaySoundFx;
			}
		}
		
		/// <summary>
		/// Hides the location and disposes the tutorial if one was created.
		/// </summary>
		public void Dispose()
		{
			this.gameObject.SetActive(false);
			if (this.tutorial != null)
			{
				this.tutorial.Dispose();
			}
		}
	}
}
