/*
 * Boots the game scene. Start creates a DI container holding a singleton loader, factory and day
 * options plus the container itself, then starts preloading. Once AllAssetsReady fires, the
 * handler unsubscribes, the factory builds the location, and the base OnCreated is called. Dispose
 * hides the location, disposes its view and logic, destroys it, then disposes the loader.
 */
using System;
using Scenes;
using Game;
using Game.Core;
using Game.Characters;
using Game.LocationItems;
using UnityDI;

namespace Game
{
	public class GameSceneController : SceneControllerBase
	{
		private GameAssetLoader assetLoader;
		private GameObjectFactory goFactory;
		private UnityEngine.GameObject location;
		private Container diContainer;

		public GameSceneController()
		{
		}

		void Start()
		{
			diContainer = new Container();
			diContainer.RegisterSingleton<GameAssetLoader>();
			diContainer.RegisterSingleton<GameObjectFactory>();
			diContainer.RegisterSingleton<DayOptions>();
			diContainer.RegisterInstance<Container>(diContainer);
			assetLoader = diContainer.Resolve<GameAssetLoader>();
			goFactory = diContainer.Resolve<GameObjectFactory>();
			// Subscribe before Preload so that a ready event raised during preloading is not
			// missed.
			assetLoader.AllAssetsReady += OnAllAssetsReady;
			assetLoader.Preload();
		}

		void OnAllAssetsReady (string assetId)
		{
			assetLoader.AllAssetsReady -= OnAllAssetsReady;
			CreateLocation();
		}

		void CreateLocation()
		{
			location = goFactory.CreateLocation();
			OnCreated();
		}

		public override void Dispose()
		{
			location.SetActive(false);
			location.GetComponent<LocationView>().Dispose();
			location.GetComponent<LocationLogic>().Dispose();
			UnityEngine.Object.Destroy(location);
			assetLoader.Dispose();
		}
	}
}
