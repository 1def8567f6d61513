using System.Collections.Generic;
using Configs;

namespace Assets
{
	/// <summary>
	/// Wraps a per-scene asset cache from AssetManager and forwards its ready events; Dispose
	/// returns the cache to the manager.
	/// </summary>
	public abstract class SceneAssetLoaderBase : System.IDisposable
	{
		public event AssetReadyHandler AssetReady;
		public event AssetReadyHandler AllAssetsReady;

		private IAssetCache assetCache;

		// We use a single set to reduce memory allocations
		private HashSet<string> tempAssetIds = new HashSet<string>();

		public SceneAssetLoaderBase()
		{
			assetCache = AssetManager.Instance.CreateAssetCache();
			assetCache.AssetReady += OnAssetReady;
			assetCache.AllAssetsReady += OnAllAssetsReady;
		}

		/// <summary>
		/// The method can be overriden in derivded classes for preloading some assets.
		/// The method should contain asset loading calls only. No use of assets allowed
		/// because they may not be ready to use yet.
		/// </summary>
		public virtual void Preload() { }

		public bool HasAsset(string id)
		{
			return assetCache.HasAsset(id);
		}

		public bool AreAssetsReady(System.Collections.Generic.ICollection<string> ids)
		{
			return assetCache.AreAssetReady(ids);
		}

		public bool IsAssetReady(string id)
		{
			return assetCache.IsAssetReady(id);
		}

		public void LoadAssets(System.Collections.Generic.ICollection<string> ids)
		{
			foreach (string id in ids)
			{
				// Every load call passes true as the second argument.
				assetCache.LoadAsset(id, true);
			}
		}

		public void LoadAssets(IAssetContainer assetContainer)
		{
			// We don't want to create a new set of ids because of memory fragmentation, thus we
			// use a single set and clear it before the use. Just in case
			tempAssetIds.Clear();
			// The container adds its ids into the shared set, so duplicate ids across merges are
			// loaded once.
			assetContainer.MergeAssetIds(tempAssetIds);

			foreach (string id in tempAssetIds)
			{
				assetCache.LoadAsset(id, true);
			}
		}

		public void LoadAsset(string id)
		{
			assetCache.LoadAsset(id, true);
		}

		public void RemoveAsset(string id)
		{
			assetCache.RemoveAsset(id);
		}

		protected IAssetCache AssetCache { get { return assetCache; } }

		/// <summary>
		/// Can be called more than once; after the first call the cache is null and later calls do
		/// nothing.
		/// </summary>
		public void Dispose()
		{
			if (assetCache != null)
			{
				assetCache.AssetReady -= OnAssetReady;
				assetCache.AllAssetsReady -= OnAllAssetsReady;

				AssetManager.Instance.DisposeAssetCache(assetCache);
				assetCache = null;
			}
		}

		private void OnAssetReady(string id)
		{
			if (AssetReady != null)
			{
				AssetReady(id);
			}
		}

		private void OnAllAssetsReady(string id)
		{
			if (AllAssetsReady != null)
			{
				AllAssetsReady(id);
			}
		}
	}
}
