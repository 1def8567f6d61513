/*
 * Builds the game's scene objects in code. Each Create method makes a named GameObject, adds the
 * matching logic and view components, and calls Setup on the logic first, then on the view.
 * Customers are recycled through a stack pool, so ReleaseCustomer deactivates an object for a
 * later CreateCustomer to reconfigure. Components that need injected members go through the DI
 * container's BuildUp before their Setup runs.
 */
using System.Collections.Generic;
using Configs;
using Game.Characters;
using Game.Core;
using Game.LocationItems;
using UnityDI;
using UnityEngine;

namespace Game
{
	public class GameObjectFactory
	{
		/// <summary>
		/// Holds deactivated customers returned by ReleaseCustomer. The most recently released
		/// customer is reused first.
		/// </summary>
		private Stack<GameObject> customerPool = new Stack<GameObject>();

		public GameObjectFactory()
		{
		}

		/// <summary>
		/// Injected container used by CreateLocation, CreateTableLayout and CreateCounter. It must
		/// be set before any of those three is called.
		/// </summary>
		[Dependency]
		public Container DIContainer
		{
			get;
			set;
		}

		/// <summary>
		/// Reuses a pooled customer if one exists and otherwise builds a fresh one with collider,
		/// Seeker and customer components. Either way, CustomerSetup receives the new config while
		/// the object is still inactive, and it is activated only after that.
		/// </summary>
		public GameObject CreateCustomer(CharacterConfig customerConfig)
		{
			GameObject customer;
			if(customerPool.Count == 0)
			{
				customer = new GameObject("Customer");
				customer.AddComponent<CapsuleCollider>();
				customer.AddComponent<Seeker>();
				customer.AddComponent<CustomerSetup>();
				customer.AddComponent<CustomerLogic>();
				customer.AddComponent<CustomerView>();
			}
			else
				customer = customerPool.Pop();
			CustomerSetup setup = customer.GetComponent<CustomerSetup>();
			setup.Setup(customerConfig);
			customer.SetActive(true);
			return customer;
		}

		/// <summary>
		/// The object stays alive in the pool and may be handed out again by CreateCustomer, so
		/// callers must not keep using it after release.
		/// </summary>
		public void ReleaseCustomer(GameObject go)
		{
			go.SetActive(false);
			customerPool.Push(go);
		}

		/// <summary>
		/// Waiters are not pooled. WaiterSetup configures the new object from the avatar config and
		/// skates config id after the components are attached.
		/// </summary>
		public GameObject CreateWaiter(IAvatarConfig avatarConfig, string skatesConfigId)
		{
			GameObject waiter = new GameObject("Waiter");
			waiter.AddComponent<Seeker>();
			waiter.AddComponent<WaiterLogic>();
			waiter.AddComponent<WaiterView>();
			WaiterSetup.Setup(waiter, avatarConfig, skatesConfigId);
			return waiter;
		}

		/// <summary>
		/// All three components are built up before LocationSetup.Setup runs, so their injected
		/// members are in place by then.
		/// </summary>
		public GameObject CreateLocation()
		{
			GameObject go = new GameObject("GameLocation");
			DIContainer.BuildUp(go.AddComponent<LocationSetup>());
			DIContainer.BuildUp(go.AddComponent<LocationLogic>());
			DIContainer.BuildUp(go.AddComponent<LocationView>());
			go.GetComponent<LocationSetup>().Setup();
			return go;
		}

		/// <summary>
		/// Only the logic component is built up, and it is set up with the config id before the
		/// view.
		/// </summary>
		public GameObject CreateTableLayout(string configId)
		{
			GameObject go = new GameObject("TableLayout");
			TableLayoutLogic logic = go.AddComponent<TableLayoutLogic>();
			TableLayoutView view = go.AddComponent<TableLayoutView>();
			DIContainer.BuildUp(logic);
			logic.Setup(configId);
			view.Setup();
			return go;
		}

		/// <summary>
		/// The position goes to the logic only. This GameObject's own transform is not moved here,
		/// unlike the place, entrance and item builders.
		/// </summary>
		public GameObject CreateTable(TableLayoutLogic tableLayoutLogic, bool isDecorated, Vector3 position)
		{
			GameObject go = new GameObject("Table");
			TableLogic logic = go.AddComponent<TableLogic>();
			TableView view = go.AddComponent<TableView>();
			logic.Setup(tableLayoutLogic, isDecorated, position);
			view.Setup();
			return go;
		}

		public GameObject CreateCounter(string configId)
		{
			GameObject go = new GameObject("Counter");
			CounterLogic logic = go.AddComponent<CounterLogic>();
			CounterView view = go.AddComponent<CounterView>();
			DIContainer.BuildUp(logic);
			logic.Setup(configId);
			view.Setup();
			return go;
		}

		public GameObject CreateCounterPlace(LocationPlaceConfig config)
		{
			GameObject go = new GameObject("CounterPlace");
			go.transform.position = config.Position;
			CounterPlaceLogic logic = go.AddComponent<CounterPlaceLogic>();
			CounterPlaceView view = go.AddComponent<CounterPlaceView>();
			logic.Setup(config);
			view.Setup();
			return go;
		}

		public GameObject CreateUpgradableItem(string configId)
		{
			GameObject go = new GameObject("UpgradableItem");
			UpgradableItemLogic logic = go.AddComponent<UpgradableItemLogic>();
			UpgradableItemView view = go.AddComponent<UpgradableItemView>();
			logic.Setup(configId);
			view.Setup();
			return go;
		}

		/// <summary>
		/// The position is applied to both the transform and the logic, while the asset id goes
		/// only to the view.
		/// </summary>
		public GameObject CreateFixableItem(string assetId, Vector3 position)
		{
			GameObject go = new GameObject("FixableItem");
			go.transform.position = position;
			FixableItemLogic logic = go.AddComponent<FixableItemLogic>();
			FixableItemView view = go.AddComponent<FixableItemView>();
			logic.Setup(position);
			view.Setup(assetId);
			return go;
		}

		public GameObject CreateLocationPlace(LocationPlaceConfig config)
		{
			GameObject go = new GameObject("LocationPlace");
			go.transform.position = config.Position;
			LocationPlaceLogic logic = go.AddComponent<LocationPlaceLogic>();
			LocationPlaceView view = go.AddComponent<LocationPlaceView>();
			logic.Setup(config);
			view.Setup();
			return go;
		}

		public GameObject CreateEntrance(LocationPlaceConfig config)
		{
			GameObject go = new GameObject("Entrance");
			go.transform.position = config.Position;
			EntranceLogic logic = go.AddComponent<EntranceLogic>();
			EntranceView view = go.AddComponent<EntranceView>();
			logic.Setup(config);
			view.Setup();
			return go;
		}

		/// <summary>
		/// The place config's Rotation is read as Euler angles in degrees and converted with
		/// Quaternion.Euler.
		/// </summary>
		public GameObject CreateEntertainment(string configId, LocationPlaceConfig placeConfig)
		{
			GameObject go = new GameObject("Entertainment");
			go.transform.position = placeConfig.Position;
			go.transform.rotation = Quaternion.Euler(placeConfig.Rotation);
			EntertainmentLogic logic = go.AddComponent<EntertainmentLogic>();
			EntertainmentView view = go.AddComponent<EntertainmentView>();
			logic.Setup(configId, placeConfig);
			view.Setup();
			return go;
		}

		/// <summary>
		/// The position only places the transform. The logic receives just the config id, as in
		/// CreateCashRegister and CreateClock.
		/// </summary>
		public GameObject CreateTrashBin(string configId, Vector3 position)
		{
			GameObject go = new GameObject("TrashBin");
			go.transform.position = position;
			TrashBinLogic logic = go.AddComponent<TrashBinLogic>();
			TrashBinView view = go.AddComponent<TrashBinView>();
			logic.Setup(configId);
			view.Setup();
			return go;
		}

		public GameObject CreateCashRegister(string configId, Vector3 position)
		{
			GameObject go = new GameObject("CashRegister");
			go.transform.position = position;
			CashRegisterLogic logic = go.AddComponent<CashRegisterLogic>();
			CashRegisterView view = go.AddComponent<CashRegisterView>();
			logic.Setup(configId);
			view.Setup();
			return go;
		}

		public GameObject CreateClock(string configId, Vector3 position)
		{
			GameObject go = new GameObject("Clock");
			go.transform.position = position;
			ClockLogic logic = go.AddComponent<ClockLogic>();
			ClockView view = go.AddComponent<ClockView>();
			logic.Setup(configId);
			view.Setup();
			return go;
		}

		/// <summary>
		/// The three wall objects go to the view's Setup. The logic receives only the wallpaper
		/// config.
		/// </summary>
		public GameObject CreateWallpaper(Configs.WallpaperConfig config, GameObject backWall, GameObject leftWall, GameObject rightWall)
		{
			GameObject wallpaperGo = new GameObject("Wallpaper");
			WallpaperLogic logic = wallpaperGo.AddComponent<WallpaperLogic>();
			WallpaperView view = wallpaperGo.AddComponent<WallpaperView>();
			logic.Setup(config);
			view.Setup(backWall, leftWall, rightWall);
			return wallpaperGo;
		}
	}
}
