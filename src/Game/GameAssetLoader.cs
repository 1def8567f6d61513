/*
 * Requests the scene's asset bundles from AssetCache: five fixed character animation, brow and
 * entertainment placeholder bundles, then each asset id listed in the injected DayOptions.
 */
using Assets;
using Game.Core;
using UnityDI;

namespace Game
{
	public class GameAssetLoader : SceneAssetLoaderBase
	{
		public GameAssetLoader()
		{
		}

		[Dependency]
		public DayOptions DayOptions
		{
			get;
			set;
		}

		public override void Preload()
		{
			AssetCache.LoadAsset("Animations/Customers/Customer_Animations.unity3d", true);
			AssetCache.LoadAsset("Animations/Waiters/Waiter_Animations.unity3d", true);
			AssetCache.LoadAsset("Prefabs/CharacterFemale/Extra/Angry_Brows_FEMALE.unity3d", true);
			AssetCache.LoadAsset("Prefabs/CharacterMale/Extra/Angry_Brows_MALE.unity3d", true);
			AssetCache.LoadAsset("Prefabs/Shop/EntertainmentPlaceHolder.unity3d", true);
			// DayOptions must already be injected when Preload runs.
			foreach(string assetId in DayOptions.AssetIds)
				AssetCache.LoadAsset(assetId, true);
		}
	}
}
