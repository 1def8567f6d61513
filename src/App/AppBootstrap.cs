/*
 * Starts the app from a single persistent scene object. Init sets the resolution, quality and
 * input options, keeps the bootstrap, UI root and main camera alive across scene loads, and loads
 * the local profile before starting the services that read it. It then queues two shared bundles,
 * and the world map loads once both are ready. Every frame, Update drives the asset and graphics
 * managers, and pause, quit and error logs are forwarded to the stat service.
 */
using Assets;
using Gfx;
using Saves;
using Scenes;
using Services.Stat;
using Services.Store;
using Sounds;
using Localization;
using Services.Gaming;
using UnityEngine;
using Utils;

namespace App
{
	public class AppBootstrap : MonoBehaviour
	{
		private GfxManager gfxManager;
		private AssetManager assetManager;

		void Awake()
		{
			// A second bootstrap throws rather than starting the services twice.
			if(instance != null)
			{
				throw new System.InvalidOperationException("AppBootstrap can be created only once");
			}

			instance = this;

			Init();
		}

		private static AppBootstrap instance = null;

		private void Init()
		{
		    int screenHeight = AssetClassificationUtil.ClassifiedScreenHeight;
			// When the short side is outside 620–900 pixels, the game renders at 640 pixels high
			// with the aspect ratio kept: for 1920×1080, 640 × 1.7778 rounds to 1138, giving
			// 1138×640 full screen.
			if(screenHeight < 620 || screenHeight > 900)
			{
				var screeenSize = AssetClassificationUtil.ClassifiedScreenSize;
				float screenAspectRatio = screeenSize.x / screeenSize.y;
				int preferredHeightPixels = 640;
				int preferredWidthPixels = Mathf.RoundToInt(preferredHeightPixels * screenAspectRatio);
				Screen.SetResolution(preferredWidthPixels, preferredHeightPixels, true);
			}

			AppQualityOptions.ApplyQualitySettings();
			Application.targetFrameRate = 30;
			Input.multiTouchEnabled = false;

			var camera = Camera.main != null ? Camera.main.gameObject : null;
			if(camera == null)
			{
				throw new System.Exception("Main camera does not exist");
			}

			var uiRoot = GameObject.Find("UI Root");

			DontDestroyOnLoad(gameObject);
			DontDestroyOnLoad(uiRoot);
			DontDestroyOnLoad(camera);

			gfxManager = GfxManager.Instance;
			assetManager = AssetManager.Instance;

			// The profile must load first, because the sound mute and gaming-service flags on the
			// next lines come from it.
			SaveManager.Instance.LoadLocalUserProfile();
			SoundManager.Instance.IsMuted = UserProfile.Current.IsSoundMuted;
			GamingService.Instance.IsEnabled = !UserProfile.Current.IsGamingServiceDisabled;
			LocalizationManager.Instance.ParsePropertiesResource("Localization/en.properties");
			StatService.Instance.StartSession();
			StoreService.Instance.Start();
			PushwooshUtil.SetAllTags();
			UnityAdsUtil.Init();

			// Silent sign-in is tried only when the gaming service instance also implements this
			// interface.
			var gameService = GamingService.Instance as IGooglePlayGameService;
			if(gameService != null)
			{
				gameService.AttemptSilentAuthentication();
			}

			Application.RegisterLogCallback(LogCallback);

			// AllAssetsReady fires once the queue empties after the second bundle, and that event
			// loads the world map. The shader bundle is kept loaded, while the faces bundle is
			// unloaded after its assets are taken.
			var assetCache = assetManager.CreateAssetCache();
			assetCache.AllAssetsReady += OnSharedAssetsReady;
			assetCache.LoadAsset("Shared/Shaders.unity3d", unloadBundle: false);
			assetCache.LoadAsset("Textures/CharacterExtra/Faces.unity3d", unloadBundle: true);
		}

		private void OnSharedAssetsReady(string assetId)
		{
			SceneManager.Instance.LoadWorldMap();
		}

		/// <summary>
		/// Asset loading is polled here; without this call no queued bundle ever finishes.
		/// </summary>
		void Update()
		{
			assetManager.Update();
			gfxManager.Update();
		}

		/// <summary>
		/// Stat sessions are closed on pause and reopened on resume, so time in the background is
		/// not counted.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			if(pauseStatus)
			{
				StatService.Instance.EndSession();
			}
			else
			{
				StatService.Instance.StartSession();
			}
		}

		void OnApplicationQuit()
		{
			StatService.Instance.EndSession();
		}

		private void LogCallback(string message, string stackTrace, LogType type)
		{
		    // Only errors and exceptions go to the stat service, as an event named after the log
		    // type.
		    switch(type)
		    {
                case LogType.Error:
                case LogType.Exception:
		            StatService.Instance.LogEvent(type.ToString(), "message", message);
		            break;
		    }

            switch(type)
            {
                case LogType.Error:
                    Debug.LogError(message);
                    break;
                case LogType.Warning:
                    Debug.LogWarning(message);
                    break;
                // Exceptions and assertions fall through to plain Debug.Log.
                default:
                    Debug.Log(message);
                    break;
            }
		}
	}
}
