/*
 * Scene controller for dress-up. Start creates a DI container, resolves the asset loader and
 * subscribes to AllAssetsReady before calling Preload, so the completion event is not missed. When
 * assets are ready, it unsubscribes, adds a DressUpView, injects its dependencies, sets it up and
 * signals creation through OnCreated.
 */
using UnityEngine;
using UnityDI;
using Assets;
using Scenes;

namespace DressUp
{
	public class DressUpSceneController : SceneControllerBase
	{
		private Container diContainer;
		private DressUpAssetLoader assetLoader;

		public DressUpSceneController()
		{
		}

		private void Start()
		{
			diContainer = new Container();
			diContainer.RegisterSingleton<DressUpAssetLoader>();
			// The container registers itself so that it can be resolved as a dependency.
			diContainer.RegisterInstance(diContainer);

			assetLoader = diContainer.Resolve<DressUpAssetLoader>();
			assetLoader.AllAssetsReady += OnAllAssetsReady;
			assetLoader.Preload();
		}

		private void OnAllAssetsReady(string assetId)
		{
			assetLoader.AllAssetsReady -= OnAllAssetsReady;

			DressUpView dressUpView = gameObject.AddComponent<DressUpView>();
			diContainer.BuildUp(dressUpView);
			dressUpView.Setup();
			
			OnCreated();
		}

		/// <summary>
		/// The DressUpView exists only once assets finished loading, so it is disposed only if present.
		/// </summary>
		public override void Dispose()
		{
			DressUpView dressUpView = GetComponent<DressUpView>();
			if (dressUpView != null)
				dressUpView.Dispose();
			assetLoader.Dispose();
		}
	}
}
