/*
 * Starts the world map scene. It builds a dependency container, preloads assets through the
 * resolved loader and, once all are ready, adds and sets up WorldMapView. It also offers scene
 * switches used by other world-map code, such as the intro loading the game.
 */
using Assets;
using Scenes;

namespace WorldMap
{
    public class WorldMapSceneController : SceneControllerBase
    {
        private WorldMapAssetLoader assetLoader;
        private UnityDI.Container diContainer;

        private void Start()
        {
            diContainer = new UnityDI.Container();

            diContainer.RegisterSingleton<WorldMapAssetLoader>();
            // The container and the controller are registered so that objects built by it can have
            // them injected.
            diContainer.RegisterInstance(diContainer);
            diContainer.RegisterInstance(this);

            assetLoader = diContainer.Resolve<WorldMapAssetLoader>();
            // Subscribing before Preload ensures a ready notification raised during Preload is not
            // missed.
            assetLoader.AllAssetsReady += OnAllAssetsReady;

            assetLoader.Preload();
        }

        private void OnAllAssetsReady(string assetId)
        {
            // Unsubscribing first ensures the view is built only once.
            assetLoader.AllAssetsReady -= OnAllAssetsReady;

            var view = gameObject.AddComponent<WorldMapView>();
            // The component is created by AddComponent rather than by the container, so BuildUp
            // injects the registered instances into it afterwards.
            diContainer.BuildUp(view);
            view.Setup();

            QuirksSupport.WorldMapOpened();

            OnCreated();
        }

        public void LoadGame()
        {
            SceneManager.Instance.LoadGame();
        }

        public void LoadDressUp()
        {
            SceneManager.Instance.LoadDressUp();
        }

        public override void Dispose()
        {
            GetComponent<WorldMapView>().Dispose();

            assetLoader.Dispose();
        }
    }
}
