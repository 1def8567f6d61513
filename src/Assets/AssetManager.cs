/*
 * Keeps the list of asset caches and answers lookups across them, walking from the most recently
 * created cache back to the oldest. The first hit wins, so a newer cache shadows older ones
 * holding the same id. Instance requests and releases that no cache can serve throw, unlike the
 * per-cache calls, which return null or false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Utils;
using UnityEngine;

namespace Assets
{
	public class AssetManager
	{
		private static AssetManager instance;
		private List<AssetCache> assetCaches = new List<AssetCache>();

		private AssetManager()
		{
		}

		public static AssetManager Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new AssetManager();
				}
				return instance;
			}
		}

        /// <summary>
        /// The new cache joins the list, and the Update pass advances its downloads every frame.
        /// </summary>
        public IAssetCache CreateAssetCache()
		{
            var assetCache = AssetCache.NewInstance();

			assetCaches.Add(assetCache);

			return assetCache;
		}

        /// <summary>
        /// Removing before Clear stops further lookups and updates from reaching the cache while it
        /// is emptied.
        /// </summary>
        public void DisposeAssetCache(IAssetCache cache)
		{
			assetCaches.Remove(cache as AssetCache);
			cache.Clear();
		}

        public bool HasAsset(string id)
        {
            for(int i = assetCaches.Count - 1; i >= 0; --i)
            {
                if(assetCaches[i].HasAsset(id))
                {
                    return true;
                }
            }

            return false;
        }

        public Texture GetTexture(string id)
        {
            for(int i = assetCaches.Count - 1; i >= 0; --i)
            {
                Texture asset = assetCaches[i].GetTexture(id);
                if(asset != null)
                {
                    return asset;
                }
            }

            return null;
        }

	    public AnimationClip GetAnimationClip(string id)
	    {
            for(int i = assetCaches.Count - 1; i >= 0; --i)
            {
                AnimationClip asset = assetCaches[i].GetAnimationClip(id);
                if(asset != null)
                {
                    return asset;
                }
            }

            return null;
	    }

        /// <summary>
        /// Removal is applied to every cache, not only the first match.
        /// </summary>
        public void RemoveAsset(string id)
        {
            for(int i = assetCaches.Count - 1; i >= 0; --i)
            {
                assetCaches[i].RemoveAsset(id);
            }
        }

        /// <summary>
        /// Uses the cache defaults: origin position and no parent.
        /// </summary>
        public GameObject GetGameObjectInstance(string id)
        {
            for(int i = assetCaches.Count - 1; i >= 0; --i)
            {
                GameObject instance = assetCaches[i].GetGameObjectInstance(id);
                if(instance != null)
                {
                    return instance;
                }
            }

            throw new ArgumentException("No asset with id " + id);
        }

        public GameObject GetGameObjectInstance(string id, Vector3 position, Transform parent)
		{
			for(int i = assetCaches.Count - 1; i >= 0; --i)
			{
				GameObject instance = assetCaches[i].GetGameObjectInstance(id, position, parent);
				if(instance != null)
				{
					return instance;
				}
			}

			throw new ArgumentException("No asset with id " + id);
		}

		public void ReleaseGameObjectInstance(GameObject instance)
		{
			for(int i = assetCaches.Count - 1; i >= 0; --i)
			{
				var released = assetCaches[i].ReleaseGameObjectInstance(instance);
				if(released)
				{
					return;
				}
			}
		
			throw new ArgumentException("Instance cannot be released " + instance);
		}

		public void DestroyGameObjectInstance(GameObject instance)
		{
			for(int i = assetCaches.Count - 1; i >= 0; --i)
			{
				var destroyed = assetCaches[i].DestroyGameObjectInstance(instance);
				if(destroyed)
				{
					return;
				}
			}

			throw new ArgumentException("Instance cannot be released " + instance);
		}

        public void PurgeUnusedAssets()
        {
            for(int i = assetCaches.Count - 1; i >= 0; --i)
            {
                assetCaches[i].PurgeUnusedAssets();
            }

        }

        public void Update()
        {
            for(int i = assetCaches.Count - 1; i >= 0; --i)
            {
                assetCaches[i].Update();
            }
        }

	    /// <summary>
	    /// Lists caches oldest first, the reverse of the lookup order.
	    /// </summary>
	    public string Dump()
		{
			StringBuilder sb = new StringBuilder();

			for(int i = 0; i < assetCaches.Count; ++i)
			{
				sb.AppendLine("+-------------BEGIN-------------+");
				sb.AppendLine("Asset cache");
				sb.AppendLine(assetCaches[i].Dump());
				sb.AppendLine("+--------------END--------------+");
			}

			return sb.ToString();
		}
	}
}
