/*
 * Singleton that switches Unity scenes behind a transition. LoadScene uses the preloader
 * transition when no controller is registered yet; otherwise it disables UI input and uses the
 * standard transition. When the transition reports Ready, a coroutine disposes the old controller,
 * clears particles, spawned instances and sound effects, waits for unused assets to unload and
 * then loads the level. The new scene's controller calls SceneCreated, which tells the transition
 * to Continue. The transition's Completed event ends the load and re-enables input.
 */
using System.Collections;
using Gfx;
using UnityEngine;

namespace Scenes
{
	public class SceneManager : MonoBehaviour
	{
		private static SceneManager instance = null;
		public static SceneManager Instance{ get { return instance; } }

		private SceneControllerBase sceneController;
		private SceneTransitionBase transition;

		private bool loadingScene;
		private string loadingSceneName;

		public object SceneOption { get; private set; }

		private void Awake()
		{
			// A second instance throws, so only one SceneManager may exist.
			if (instance != null)
			{
				throw new System.InvalidOperationException("SceneManager can be created only once");
			}

			instance = this;
		}

		public void LoadWorldMap()
		{
			LoadScene("WorldMap");
		}

		public void LoadGame()
		{
			LoadScene("Game");
		}

		public void LoadDressUp()
		{
			LoadScene("DressUp");
		}

		private void LoadScene(string name)
		{
			// Requests made while a load is in progress are dropped, not queued.
			if (loadingScene)
			{
				return;
			}

			loadingScene = true;
			loadingSceneName = name;

			if (sceneController == null)
			{
				transition = new PreloaderTransition();
			}
			else
			{
				UI.UIManager.Instance.IsInputEnabled = false;
				transition = new SceneTransition();
			}

			transition.Ready += OnTransitionReady;
			transition.Completed += OnTransitionCompleted;
		}

		private void OnTransitionReady(object sender, System.EventArgs args)
		{
			StartCoroutine(ChangeScene(loadingSceneName));
		}

		private void OnTransitionCompleted(object sender, System.EventArgs args)
		{
			transition.Ready -= OnTransitionReady;
			transition.Completed -= OnTransitionCompleted;
			transition = null;

			loadingScene = false;

			UI.UIManager.Instance.IsInputEnabled = true;
		}

		private IEnumerator ChangeScene(string name)
		{
			if (sceneController != null)
			{
				sceneController.Dispose();
				sceneController = null;
			}

			// Clears particle inside the scene
			GfxManager.Instance.ClearParticles();

			// Clears UI Elements and stray assets
			Assets.ResourceCache.DestroyGameObjectInstances();
			
			Sounds.SoundManager.Instance.StopFx();

			// Waiting for the end of frame lets objects destroyed above actually go before unused
			// assets are unloaded.
			yield return new WaitForEndOfFrame();

			AsyncOperation operation = Resources.UnloadUnusedAssets();
			while (!operation.isDone)
			{
				yield return null;
			}

			Application.LoadLevel(name);
		}

		private void OnLevelWasLoaded(int level)
		{
			System.GC.Collect();
		}

		public void SceneCreated(SceneControllerBase sceneController)
		{
			// Repeated calls from the same controller do nothing, so Continue runs once per new
			// controller.
			if (this.sceneController != sceneController)
			{
				this.sceneController = sceneController;
				transition.Continue();
			}
		}
	}
}
