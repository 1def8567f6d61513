/*
 * Builds the scene for one day. Setup spawns the props and then each location item through the
 * injected GameObjectFactory, using ids, positions and place configs from DayOptions. Each item's
 * view component goes to the LocationView and its logic component to the LocationLogic on the same
 * GameObject. Several LocationView setters subscribe to events or register the item as a pressable
 * place, so each Add method assigns its item once. Setup needs GOFactory and DayOptions injected
 * beforehand, and it calls LocationLogic.Setup only after every item is assigned.
 */
using UnityEngine;
using Game.LocationItems;
using Game.Gfx;
using Game.Characters;
using System.Collections.Generic;

namespace Game.Core
{
	public class LocationSetup : MonoBehaviour
	{
		#region Properties

		[UnityDI.Dependency]
		public GameObjectFactory GOFactory { get; set; }
		[UnityDI.Dependency]
		public DayOptions DayOptions { get; set; }
	
		#endregion

		#region Methods

		public void Setup()
		{
			// Spawns the location's static props at the world origin with no parent, before any
			// item is added.
			Utils.PropUtil.Create(DayOptions.LocationConfig.Props, Vector3.zero, null);
			
			// Add items
			AddRug();
			AddCeilingLight();
			AddCurtain();
			AddWallPicture();
			AddSpecialFood();
			AddWallpaper();
			AddCounter();
			AddCashRegister();
			AddTrashBin();
			AddClock();
			AddSky();
			AddTableLayout();
			AddEntertainments();
			AddEntrance();
			AddWaiter();
			
			// Runs last so that LocationLogic starts with every item that the Add methods above
			// handed to it.
			GetComponent<LocationLogic>().Setup();
		}
		
		/// <summary>
		/// Creates one fixable item per position, all from the same asset id, and registers each
		/// view as a pressable location place. For three positions the result holds three logics,
		/// in the same order as the positions. An empty position list creates nothing and hands
		/// LocationLogic an empty list.
		/// </summary>
		public IList<IFixableItemLogic> CreateFixableItems(string assetId, IList<Vector3> positions)
		{
			List<IFixableItemLogic> logicList = new List<IFixableItemLogic>(positions.Count);
			
			for (int i = 0; i < positions.Count; ++i) 
			{
				GameObject go = GOFactory.CreateFixableItem(assetId, positions[i]);
				FixableItemView view = go.GetComponent<FixableItemView>();
				GetComponent<LocationView>().AddLocationPlaceView(view);
				logicList.Add(go.GetComponent<FixableItemLogic>());
			}
			
			// Assigning replaces any list from an earlier call, so LocationLogic sees only the
			// items created in this call.
			GetComponent<LocationLogic>().FixableItems = logicList;
			
			return logicList;
		}
		
		private void AddEntrance()
		{
			GameObject entrance = GOFactory.CreateEntrance(DayOptions.LocationConfig.EntrancePlaceConfig);
			GetComponent<LocationView>().EntrancePlace = entrance.GetComponent<EntranceView>();
		}
		
		private void AddEntertainments()
		{
			// Ids and place configs are paired by index: id i is placed with
			// EntertainmentPlaces[i], so the place list needs at least as many entries as there
			// are ids.
			IList<string> entertainmentIds = DayOptions.EntertainmentIds;
			
			EntertainmentView[] views = new EntertainmentView[entertainmentIds.Count];
			EntertainmentLogic[] logics = new EntertainmentLogic[entertainmentIds.Count];
			
			for (int i = 0; i < entertainmentIds.Count; ++i)
			{
				var placeConfig = DayOptions.LocationConfig.EntertainmentPlaces[i];
				GameObject go = GOFactory.CreateEntertainment(entertainmentIds[i], placeConfig);
				views[i] = go.GetComponent<EntertainmentView>();
				logics[i] = go.GetComponent<EntertainmentLogic>();
			}
			
			// The views and logics arrays are filled in the same order, so index i in each refers
			// to the same spawned object.
			GetComponent<LocationView>().AddEntertainments(views);
			GetComponent<LocationLogic>().AddEntertainments(logics);
		}
		
		private void AddWallpaper()
		{
			// The three wall meshes are looked up by scene object name; GameObject.Find returns
			// null when no active object has that name.
			GameObject backWallMesh = GameObject.Find(DayOptions.LocationConfig.BackWallMeshName);
			GameObject leftWallMesh = GameObject.Find(DayOptions.LocationConfig.LeftWallMeshName);
			GameObject rightWallMesh = GameObject.Find(DayOptions.LocationConfig.RightWallMeshName);
			GameObject wallpaper = GOFactory.CreateWallpaper(DayOptions.WallpaperConfig, backWallMesh, leftWallMesh, rightWallMesh);
			GetComponent<LocationView>().Wallpaper = wallpaper.GetComponent<WallpaperView>();
		}
		
		private void AddRug()
		{
			GameObject go = GOFactory.CreateUpgradableItem(DayOptions.LocationConfig.RugId);
			GetComponent<LocationView>().Rug = go.GetComponent<UpgradableItemView>();
			GetComponent<LocationLogic>().Rug = go.GetComponent<UpgradableItemLogic>();
		}
		
		private void AddCeilingLight()
		{
			GameObject go = GOFactory.CreateUpgradableItem(DayOptions.LocationConfig.CeilingLightId);
			GetComponent<LocationView>().CeilingLight = go.GetComponent<UpgradableItemView>();
			GetComponent<LocationLogic>().CeilingLight = go.GetComponent<UpgradableItemLogic>();
		}
		
		private void AddCurtain()
		{
			GameObject go = GOFactory.CreateUpgradableItem(DayOptions.LocationConfig.CurtainId);
			GetComponent<LocationView>().Curtain = go.GetComponent<UpgradableItemView>();
			GetComponent<LocationLogic>().Curtain = go.GetComponent<UpgradableItemLogic>();
		}
		
		private void AddWallPicture()
		{
			GameObject go = GOFactory.CreateUpgradableItem(DayOptions.LocationConfig.WallPictureId);
			GetComponent<LocationView>().WallPicture = go.GetComponent<UpgradableItemView>();
			GetComponent<LocationLogic>().WallPicture = go.GetComponent<UpgradableItemLogic>();
		}
		
		private void AddSpecialFood()
		{
			// Special food is optional. Without an id nothing is created and
			// LocationView.SpecialFood stays null, which SetItemsVisibility checks for.
			if (DayOptions.LocationConfig.SpecialFoodUpgradeId != null)
			{
				GameObject go = GOFactory.CreateUpgradableItem(DayOptions.LocationConfig.SpecialFoodUpgradeId);	
				GetComponent<LocationView>().SpecialFood = go.GetComponent<UpgradableItemView>();
				GetComponent<LocationLogic>().SpecialFood = go.GetComponent<UpgradableItemLogic>();
			}
		}
		
		private void AddTableLayout()
		{
			string id = DayOptions.LocationConfig.TableLayoutId;
			GameObject go = GOFactory.CreateTableLayout(id);
			GetComponent<LocationView>().TableLayout = go.GetComponent<TableLayoutView>();
			GetComponent<LocationLogic>().TableLayout = go.GetComponent<TableLayoutLogic>();
			
			// DayFeature is a bit flag, so this is true whenever the Party bit is set, whatever
			// other bits are set with it.
			if ((DayOptions.DayConfig.Feature & Configs.DayFeature.Party) == Configs.DayFeature.Party) {
				GetComponent<LocationLogic>().TableLayout.MakeRandomTableParty();
			}
		}
	
		private void AddCounter()
		{
			GameObject counter = GOFactory.CreateCounter(DayOptions.LocationConfig.CounterId);
			GetComponent<LocationView>().Counter = counter.GetComponent<CounterView>();
			GetComponent<LocationLogic>().Counter = counter.GetComponent<CounterLogic>();
			
			// The counter also gets a separate location place built from CounterPlaceConfig and
			// registered as pressable. This is in addition to the counter view, which the Counter
			// setter registers itself.
			GameObject counterLocationPlaceObj = GOFactory.CreateLocationPlace(DayOptions.LocationConfig.CounterPlaceConfig);
			GetComponent<LocationView>().AddLocationPlaceView(counterLocationPlaceObj.GetComponent<LocationPlaceView>());
		}
		
		private void AddTrashBin()
		{
			GameObject go = GOFactory.CreateTrashBin(
				DayOptions.LocationConfig.TrashBinId,
				DayOptions.LocationConfig.TrashBinPosition);
			GetComponent<LocationView>().TrashBin = go.GetComponent<TrashBinView>();
			GetComponent<LocationLogic>().TrashBin = go.GetComponent<TrashBinLogic>();
		}
		
		private void AddClock()
		{
			GameObject go = GOFactory.CreateClock(
				DayOptions.LocationConfig.ClockId,
				DayOptions.LocationConfig.ClockPosition);
			GetComponent<LocationView>().Clock = go.GetComponent<ClockView>();
			GetComponent<LocationLogic>().Clock = go.GetComponent<ClockLogic>();
		}
		
		private void AddSky()
		{
			// The sky is loaded by resource path and wrapped in a SkyController;
			// LocationView.OnUpdated passes it the time progress on every update.
			GameObject skyGo = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Gfx/GameLocationSky");
			SkyController skyController = AnimationControllerBase.Create<SkyController>(skyGo);
			GetComponent<LocationView>().SkyController = skyController;
		}

        private void AddCashRegister()
        {
			GameObject go = GOFactory.CreateCashRegister(
				DayOptions.LocationConfig.CashRegisterId,
				DayOptions.LocationConfig.CashRegisterPosition);
			// Only the view is assigned for the cash register; LocationLogic receives no cash
			// register reference here.
			GetComponent<LocationView>().CashRegister = go.GetComponent<CashRegisterView>();
        }

		private void AddWaiter()
		{
			// The waiter's look comes from the current user profile's avatar config; its skates
			// come from the day options.
			Configs.IAvatarConfig config = Saves.UserProfile.Current.AvatarConfig;
			
			GameObject waiterGo = GOFactory.CreateWaiter(config, DayOptions.SkatesConfigId);
			// The start position is applied after creation, overriding wherever the factory placed
			// the object.
			waiterGo.transform.position = DayOptions.LocationConfig.WaiterStartPosition;
			
			GetComponent<LocationView>().Waiter = waiterGo.GetComponent<WaiterView>();
			GetComponent<LocationLogic>().Waiter = waiterGo.GetComponent<WaiterLogic>();
		}
		
		#endregion
	}
}
