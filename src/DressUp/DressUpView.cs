/*
 * Runs the dress-up scene: it sets the camera from the scene config, builds a penguin avatar from
 * the user's saved avatar configuration, and reacts to events from DressUpUI. Picking an item
 * shows it on the avatar. If its assets are not loaded yet, DressUpAssetLoader loads them first
 * and the UI stays disabled until they are ready. The pick is saved to the user profile only when
 * the item is owned or free. A pending load is tracked in two fields that OnAllAssetsReady reads
 * back to apply the item and play a star-burst effect. Picking a prop type restores the saved
 * look.
 */
namespace DressUp
{
    using Assets;
    using Characters;
    using Configs;
    using Events;
    using Gfx;
    using DressUp.UI;
    using UnityEngine;
    using UnityDI;
    using Utils;
    using Sounds;

    using System;
    using App;
    using System.Collections.Generic;
	using Saves;

    public class DressUpView : MonoBehaviour
	{
		/// <summary>
		/// The body has no prop models whose bounds could be measured, so body effects use this
		/// fixed world position.
		/// </summary>
		private static readonly Vector3 BodyAttachedEffectPosition = new Vector3(0f, 10f, 0f);

		[Dependency]
		public DressUpAssetLoader DressUpAssetLoader { get; set; }

        private DressUpUI uiView;

        private GameObject avatar;
		private PenguinCharacterView avatarView;
		private AvatarSetup avatarSetup;

		/// <summary>
		/// Set together with missingAssetsPropType when an item's assets must load first, and
		/// cleared once OnAllAssetsReady has played the deferred effect.
		/// </summary>
		private bool isScheduledPropAttachedEffect;
		private AvatarPropType missingAssetsPropType;

		private void Start()
		{
			var sceneConfig = ConfigFactory.Instance.GetConfig<SceneConfig>("Configs/DressUp/dress_up_scene");
			// Only the first camera view in the scene config is used.
			var view = sceneConfig.CameraViews[0];
			CameraUtil.SetMainCameraValuesRecursive(view.Position, view.Rotation, view.FieldOfView);

			uiView = new DressUpUI();

			uiView.AvatarPropTypeSelected 	+= OnAvatarPropTypeSelected;
			uiView.AvatarPropSelected 		+= OnAvatarPropSelected;
			uiView.AvatarRotated			+= OnAvatarRotated;
			uiView.ItemSold 				+= OnItemSold;

			avatar = new GameObject("Avatar");
			// Turns the avatar 338 degrees about the vertical axis.
			avatar.transform.rotation = Quaternion.Euler(0, 338, 0);
			avatarView = avatar.AddComponent<PenguinAvatarView>();

			avatarSetup = new AvatarSetup(avatarView);

			// Applies the saved body and then each of the four prop types, so the avatar first
			// appears in the user's current outfit.
			var avatarConfig = UserProfile.Current.AvatarConfig;
			avatarSetup.SetupBody(avatarConfig.BodyModelId, avatarConfig.BodyTextureId, avatarConfig.HeadTextureId, avatarConfig.BodyExtraModelId);
			avatarSetup.SetupProp(AvatarPropType.Footwear, avatarConfig.FootwearModelIds);
			avatarSetup.SetupProp(AvatarPropType.HeadAccessory, avatarConfig.HeadAccessoryModelIds);
			avatarSetup.SetupProp(AvatarPropType.Headwear, avatarConfig.HeadwearModelIds);
			avatarSetup.SetupProp(AvatarPropType.Neckwear, avatarConfig.NeckwearModelIds);
		}

		public void Setup()
		{
			var sceneConfig = ConfigFactory.Instance.GetConfig<SceneConfig>("Configs/DressUp/dress_up_scene");
			PropUtil.Create(sceneConfig.Props, default(Vector3), null);
		}

        private void OnItemSold(object sender, EventArgs args)
		{
			// Body
			if (uiView.SelectedAvatarPropType == AvatarPropType.Body)
			{
				ShowPropAttachedEffect(BodyAttachedEffectPosition);
			}
			// Prop
			else
			{
				ShowPropAttachedEffect(avatarSetup.GetPropModels(uiView.SelectedAvatarPropType));
			}
		}

		private void OnAvatarRotated(object sender, EventArgs<float> args)
		{
			// The drag value is scaled by the classified screen height over 350, and taking the
			// absolute value keeps the clamp within 0 to 30. For example, a height of 700 and a
			// value of -10 give 20, so the avatar turns +20 degrees; a value of 20 gives 40, which
			// is clamped to 30 and turns -30 degrees.
			var rotationAmount = Mathf.Abs((AssetClassificationUtil.ClassifiedScreenHeight / 350f) * args.Value);
			rotationAmount = Mathf.Clamp(rotationAmount, -30, 30);
			avatar.transform.Rotate(Vector3.up, args.Value < 0 ? rotationAmount : -rotationAmount);
		}

		private void OnAvatarPropTypeSelected(object sender, EventArgs args)
		{
			// Switching prop type re-applies the saved configuration, which drops any item that
			// was only previewed and never saved to the profile.
			var avatarConfig = UserProfile.Current.AvatarConfig;
			avatarSetup.SetupBody(avatarConfig.BodyModelId, avatarConfig.BodyTextureId, avatarConfig.HeadTextureId, avatarConfig.BodyExtraModelId);
			avatarSetup.SetupProp(AvatarPropType.Footwear, avatarConfig.FootwearModelIds);
			avatarSetup.SetupProp(AvatarPropType.HeadAccessory, avatarConfig.HeadAccessoryModelIds);
			avatarSetup.SetupProp(AvatarPropType.Headwear, avatarConfig.HeadwearModelIds);
			avatarSetup.SetupProp(AvatarPropType.Neckwear, avatarConfig.NeckwearModelIds);
		}

		private void OnAvatarPropSelected(object sender, EventArgs args)
		{
			var propType = uiView.SelectedAvatarPropType;
			var configId = uiView.SelectedAvatarPropConfigId;

			// can we buy it?
			var moneyCost = 0;
			if (propType == AvatarPropType.Body)
			{
				var config = GetPropConfig<AvatarBodyConfig>(propType, configId);
                moneyCost += config.CoinPrice;
                moneyCost += config.CrystalPrice;

                var assetIds = new HashSet<string>();
				config.MergeAssetIds(assetIds);

				if (DressUpAssetLoader.AreAssetsReady(assetIds))
				{
					avatarSetup.SetupBody(config.BodyModelId, config.BodyTextureId, config.HeadTextureId, config.ExtraModelId);
					ShowPropAttachedEffect(BodyAttachedEffectPosition);
				}
				else
				{
					// The avatar is not changed yet; OnAllAssetsReady applies the item after the
					// load, using the UI selection current at that time.
					isScheduledPropAttachedEffect = true;
					missingAssetsPropType = propType;
					DressUpAssetLoader.AllAssetsReady += OnAllAssetsReady;
					DressUpAssetLoader.LoadAssets(assetIds);
					// The UI is disabled so no new selection can be made while the load is
					// pending.
					uiView.IsEnabled = false;
				}
			}
			else
			{
				var config = GetPropConfig<AvatarPropConfig>(propType, configId);
                moneyCost += config.CoinPrice;
                moneyCost += config.CrystalPrice;

                var assetIds = new HashSet<string>();
				config.MergeAssetIds(assetIds);

				if (DressUpAssetLoader.AreAssetsReady(assetIds))
				{
					avatarSetup.SetupProp(propType, new List<string>(assetIds));
					ShowPropAttachedEffect(avatarSetup.GetPropModels(propType));
				}
				else
				{
					isScheduledPropAttachedEffect = true;
					missingAssetsPropType = propType;
					DressUpAssetLoader.AllAssetsReady += OnAllAssetsReady;
					DressUpAssetLoader.LoadAssets(assetIds);
					uiView.IsEnabled = false;
				}
			}

			// This runs at once, even if the assets are still loading. A priced item the user does
			// not own is only previewed and never saved.
			if (UserProfile.Current.HasItem(configId) || moneyCost == 0)
			{
				switch (propType)
				{
					case AvatarPropType.Body:
						UserProfile.Current.AvatarBodyConfigId = configId;
						break;

					case AvatarPropType.Headwear:
						UserProfile.Current.AvatarHeadwearConfigId = configId;
						break;

					case AvatarPropType.HeadAccessory:
						UserProfile.Current.AvatarHeadAccessoryConfigId = configId;
						break;

					case AvatarPropType.Neckwear:
						UserProfile.Current.AvatarNeckwearConfigId = configId;
						break;

					case AvatarPropType.Footwear:
						UserProfile.Current.AvatarFootwearConfigId = configId;
						break;
				}
			}
		}
 
		private void ShowPropAttachedEffect(IList<GameObject> models)
		{
			// A null or empty list plays no effect.
			if (models == null || models.Count == 0)
			{
				return;
			}

			// If the first model has no bounds, the union starts from an empty box at the origin,
			// so the origin is included in the result.
			var bounds = GameObjectUtil.GetBounds(models[0]) ?? new Bounds();
			for (int i = 1; i < models.Count; ++i)
			{
				var b = GameObjectUtil.GetBounds(models[i]);
				if (b != null)
				{
					bounds.Encapsulate(b.Value);
				}
			}

			ShowPropAttachedEffect(bounds.center);
		}

		private void ShowPropAttachedEffect(Vector3 position)
		{
			// The particle is created at the target and then moved 500 units from the camera along
			// the line toward it. It therefore appears in the same direction on screen at a fixed
			// distance from the camera.
			var ourPosition = Camera.main.transform.position;
			var ray = new Ray(ourPosition, position - ourPosition);

			var particle = GfxManager.Instance.CreateStarBurstParticle(position, AppQualityOptions.SmallStarBurstParticleCount);
			particle.transform.position = ray.GetPoint(500);
		}

		private void OnAllAssetsReady(string assetId)
		{
			// The handler unsubscribes itself, so each load triggers it only once and a later load
			// must subscribe again.
			uiView.IsEnabled = true;

			DressUpAssetLoader.AllAssetsReady -= OnAllAssetsReady;

			if (missingAssetsPropType == AvatarPropType.Body)
			{
				// The config is read from the UI selection at this moment, not from the selection
				// made when the load began.
				var config = GetPropConfig<AvatarBodyConfig>(missingAssetsPropType, uiView.SelectedAvatarPropConfigId);
				avatarSetup.SetupBody(config.BodyModelId, config.BodyTextureId, config.HeadTextureId, config.ExtraModelId);

				if (isScheduledPropAttachedEffect)
				{
					isScheduledPropAttachedEffect = false;
					ShowPropAttachedEffect(BodyAttachedEffectPosition);
				}
			}
			else
			{
				var config = GetPropConfig<AvatarPropConfig>(missingAssetsPropType, uiView.SelectedAvatarPropConfigId);
				var assetIds = new HashSet<string>();
				config.MergeAssetIds(assetIds);

				avatarSetup.SetupProp(missingAssetsPropType, new List<string>(assetIds));

				if (isScheduledPropAttachedEffect)
				{
					isScheduledPropAttachedEffect = false;
					ShowPropAttachedEffect(avatarSetup.GetPropModels(missingAssetsPropType));
				}
			}
		}

		private T GetPropConfig<T>(AvatarPropType propType, string configId) where T : class
		{
			// The config type is chosen by prop type, and the `as` cast returns null if T does not
			// match that type.
			if (propType == AvatarPropType.Body)
			{
				return ConfigFactory.Instance.GetConfig<AvatarBodyConfig>(configId) as T;
			}
			else
			{
				return ConfigFactory.Instance.GetConfig<AvatarPropConfig>(configId) as T;
			}
		}

		private void Update()
        {
			SoundUtil.UpdateInGameSoundFx();
        }

        public void Dispose()
		{
			// Only the UI is disposed here; the avatar GameObject is not destroyed.
			uiView.Dispose();
		}
	}
}
