/*
 * Preloads dress-up scene assets in order: the customer animation bundle, then the assets named by
 * the current user's avatar config, then those named by the dress-up scene config.
 */
using Configs;
using Saves;
using Assets;
using UnityEngine;

namespace DressUp
{
	public class DressUpAssetLoader : SceneAssetLoaderBase
	{
		public DressUpAssetLoader()
		{
		}

		public override void Preload()
		{
			AssetCache.LoadAsset("Animations/Customers/Customer_Animations.unity3d", true);
			LoadAssets(UserProfile.Current.AvatarConfig);

			SceneConfig sceneConfig = ConfigFactory.Instance.GetConfig<SceneConfig>("Configs/DressUp/dress_up_scene");
			LoadAssets(sceneConfig);
		}
	}
}
