/*
 * Downloads asset bundles one at a time from a first-in, first-out queue, polled by Update. From
 * each bundle it keeps either the main asset or every asset named in an XML manifest, keyed by
 * "bundleId#assetId". Bundles requested with unloadBundle are unloaded right after extraction; the
 * rest stay in idToPersistentBundleDict until RemoveAsset or Clear. GameObject instances made from
 * cached assets are pooled per asset id: Release pushes them onto a stack and Get reuses them
 * before instantiating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Utils;
using UnityEngine;

namespace Assets
{
	public sealed class AssetCache : IAssetCache
	{
	    private const string ManifestName = "asset_bundle_manifest";

	    private WWW currentWWW = null;
	    private Queue<string> assetIdQueue = new Queue<string>();
	    private Dictionary<string, UnityEngine.Object> idToAssetDict = new Dictionary<string, UnityEngine.Object>();
	    private Dictionary<string, AssetBundle> idToPersistentBundleDict = new Dictionary<string, AssetBundle>();
	    /// <summary>
	    /// Bundle ids whose AssetBundle is unloaded right after extraction, keeping the extracted
	    /// objects in memory.
	    /// </summary>
	    private HashSet<string> bundlesToUnloadIds = new HashSet<string>();
	    private Dictionary<string, Stack<GameObject>> assetIdToInstancesDict = new Dictionary<string, Stack<GameObject>>();
	    private Dictionary<GameObject, string> instanceToAssetIdDict = new Dictionary<GameObject, string>();

		private AssetCache()
		{
		}

		public event AssetReadyHandler AssetReady;
		public event AssetReadyHandler AllAssetsReady;

        public static AssetCache NewInstance()
        {
            return new AssetCache();
        }

        public void Update()
        {
            // The head of the queue stays queued (Peek) during its download and is dequeued only
            // here, so LoadAsset and HasAsset treat an in-flight bundle as pending and never queue
            // it twice.
            if(currentWWW != null)
            {
                if(currentWWW.isDone)
                {
                    string bundleId = assetIdQueue.Dequeue();

                    AssetBundle assetBundle = currentWWW.assetBundle;
                    // currentWWW is reset before throwing, and the failed id is already dequeued,
                    // so the next Update starts the following bundle.
                    if(assetBundle == null)
                    {
                        currentWWW = null;
                        throw new ArgumentException("No bundle with id " + bundleId);
                    }

                    if(assetBundle.Contains(ManifestName))
                    {
                        AddMultipleAssetBundle(bundleId, assetBundle);
                    }
                    else
                    {
                        idToAssetDict[bundleId] = assetBundle.mainAsset;
                    }

                    // Unload(false) frees the bundle but keeps the objects already loaded into
                    // idToAssetDict.
                    if(bundlesToUnloadIds.Contains(bundleId))
                    {
                        assetBundle.Unload(false);
                        bundlesToUnloadIds.Remove(bundleId);
                    }
                    else
                    {
                        idToPersistentBundleDict[bundleId] = assetBundle;
                    }

                    currentWWW = null;

                    if(AssetReady != null)
                    {
                        AssetReady(bundleId);
                    }

                    // Fires only when this was the last queued bundle, passing that bundle's id.
                    if(AllAssetsReady != null && assetIdQueue.Count == 0)
                    {
                        AllAssetsReady(bundleId);
                    }
                }
            }
            else if(assetIdQueue.Count > 0)
            {
                // A new download starts only on a frame with no active one, so at most one bundle
                // loads at a time.
                var bundleId = assetIdQueue.Peek();
                var bundlePath = UrlUtil.ResolveAssetUrl(bundleId);

                currentWWW = new WWW(bundlePath);
            }
        }

	    /// <summary>
	    /// XML shape of the manifest text: an AssetsIds element holding one AssetId element per
	    /// asset in the bundle.
	    /// </summary>
	    public struct AssetBundleManifest
	    {
	        [XmlArray("AssetsIds"), XmlArrayItem("AssetId")]
	        public string[] AssetsIds;
	    }
        
        private static readonly XmlSerializer ManifestSerializer = new XmlSerializer(typeof(AssetBundleManifest));

	    private void AddMultipleAssetBundle(string bundleId, AssetBundle bundle)
	    {
	        var manifest = (TextAsset) bundle.Load(ManifestName);
	        // The bundle id itself maps to the manifest, so ready checks on the bare bundle id
	        // succeed.
	        idToAssetDict[bundleId] = manifest;

            using (XmlReader reader = XmlReader.Create(new StringReader(manifest.text)))
            {
                var content = (AssetBundleManifest) ManifestSerializer.Deserialize(reader);
                for (int i = 0; i < content.AssetsIds.Length; ++i)
                {
                    var assetId = content.AssetsIds[i];
                    // Example: asset "b" in bundle "a.unity3d" is stored as "a.unity3d#b".
                    var absoluteAssetId = bundleId + '#' + assetId;
                    idToAssetDict[absoluteAssetId] = bundle.Load(assetId);
                }
            }
	    }

        public bool HasAsset(string id)
        {
            if(string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Asset id cannot be null or empty");
            }

            // Only the part before the last '#' is checked, so a queued or loaded bundle answers
            // true for any sub-asset name, listed or not.
            int hashIndex = id.LastIndexOf('#');
            string bundleId = hashIndex == -1 ? id : id.Substring(0, hashIndex);

            return assetIdQueue.Contains(bundleId) || idToAssetDict.ContainsKey(bundleId);
        }

        public bool AreAssetReady(ICollection<string> ids)
        {
            // An empty collection returns true.
            foreach(string id in ids)
            {
                int hashIndex = id.LastIndexOf('#');
                string bundleId = hashIndex == -1 ? id : id.Substring(0, hashIndex);

                if(!idToAssetDict.ContainsKey(bundleId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike HasAsset, a bundle still in the queue counts as not ready.
        /// </summary>
        public bool IsAssetReady(string id)
        {
            int hashIndex = id.LastIndexOf('#');
            string bundleId = hashIndex == -1 ? id : id.Substring(0, hashIndex);
            return idToAssetDict.ContainsKey(bundleId);
        }

        public void LoadAsset(string id, bool unloadBundle = true)
        {
            if(string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Asset id cannot be null or empty");
            }

            int hashIndex = id.LastIndexOf('#');
            string bundleId = hashIndex == -1 ? id : id.Substring(0, hashIndex);

            // Repeat requests are ignored, so the unloadBundle choice of the first request sticks
            // until the bundle is removed.
            if(!assetIdQueue.Contains(bundleId) && !idToAssetDict.ContainsKey(bundleId))
            {
                if(unloadBundle)
                {
                    bundlesToUnloadIds.Add(bundleId);
                }

                assetIdQueue.Enqueue(bundleId);
            }
        }

        public Texture GetTexture(string id)
        {
            if(string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Asset id cannot be null or empty");
            }

            // Exact-key lookup with no '#' stripping; an asset of another type gives null through
            // the as cast.
            return idToAssetDict.ContainsKey(id) ? idToAssetDict[id] as Texture: null;
        }

        public AnimationClip GetAnimationClip(string id)
        {
            if(string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Asset id cannot be null or empty");
            }

            return idToAssetDict.ContainsKey(id) ? idToAssetDict[id] as AnimationClip : null;
        }

        public void RemoveAsset(string id)
        {
            if(string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Asset id cannot be null or empty");
            }

            // Only pooled instances released under this exact id are destroyed; instances still
            // handed out are left alone.
            var instances = assetIdToInstancesDict.ContainsKey(id) ? assetIdToInstancesDict[id] : null;
            if(instances != null)
            {
                assetIdToInstancesDict.Remove(id);

                while(instances.Count > 0)
                {
                    var instance = instances.Pop();
                    instanceToAssetIdDict.Remove(instance);
                    UnityEngine.Object.Destroy(instance);
                }
            }

            int hashIndex = id.LastIndexOf('#');
            string bundleId = hashIndex == -1 ? id : id.Substring(0, hashIndex);

            var asset = idToAssetDict.ContainsKey(bundleId) ? idToAssetDict[bundleId] : null;
            if(asset != null)
            {
                idToAssetDict.Remove(bundleId);
                // The keys are copied first because removing from a dictionary while enumerating
                // it throws.
                foreach(var assetId in new List<string>(idToAssetDict.Keys))
                {
                    if(assetId.StartsWith(bundleId + '#'))
                    {
                        idToAssetDict.Remove(assetId);
                    }
                }
                if(idToPersistentBundleDict.ContainsKey(bundleId))
                {
                    // Unload(true) also destroys the objects loaded from the bundle, which were
                    // dropped from idToAssetDict just above.
                    idToPersistentBundleDict[bundleId].Unload(true);
                    idToPersistentBundleDict.Remove(bundleId);
                }
            }
        }

        public void PurgeUnusedAssets()
        {
        }

        public void Clear()
		{
	        foreach(var kvp in assetIdToInstancesDict)
	        {
                var instances = kvp.Value;
                while(instances.Count > 0)
                {
                    var instance = instances.Pop();
                    instanceToAssetIdDict.Remove(instance);
                    UnityEngine.Object.Destroy(instance);
                }
	        }

            // Only bundles that still have an entry in idToAssetDict under their bundle id are
            // unloaded here.
            foreach(var kvp in idToAssetDict)
            {
                string id = kvp.Key;
                if(idToPersistentBundleDict.ContainsKey(id))
                {
                    idToPersistentBundleDict[id].Unload(true);
                }
            }
            idToPersistentBundleDict.Clear();

		    idToAssetDict.Clear();
		    assetIdToInstancesDict.Clear();
		}

		public GameObject GetGameObjectInstance(string id, Vector3 position = default(Vector3), Transform parent = null)
		{
			if(string.IsNullOrEmpty(id))
			{
				throw new ArgumentException("Asset id cannot be null or empty");
			}

			GameObject instance;

			var instances = assetIdToInstancesDict.ContainsKey(id) ? assetIdToInstancesDict[id] : null;
			// A pooled instance gets its position, rotation and scale reset. A freshly
			// instantiated one sets only position, keeping the prefab's rotation and scale.
			if(instances != null && instances.Count > 0)
			{
				instance = instances.Pop();

                Transform instanceTransform = instance.transform;
                instanceTransform.position = position;
                instanceTransform.rotation = Quaternion.identity;
                instanceTransform.localScale = Vector3.one;
                // Without a parent, a pooled instance stays at the scene root where Release left
                // it.
                if(parent != null)
                {
                    instanceTransform.parent = parent;
                }

                instance.SetActive(true);
			}
			else
			{
			    var asset = idToAssetDict.ContainsKey(id) ? idToAssetDict[id] : null;
				if(asset == null)
				{
					// Returning null, rather than throwing, lets AssetManager try the next cache.
					return null;
				}

				// The cast throws if the cached asset under this id is not a GameObject, for
				// example a manifest or texture.
				instance = (GameObject)UnityEngine.Object.Instantiate(asset);

                Transform instanceTransform = instance.transform;
			    instanceTransform.position = position;
                if (parent != null)
                {
                    instanceTransform.parent = parent;
                }
			}

			instanceToAssetIdDict[instance] = id;

			return instance;
		}

		/// <summary>
		/// Returns false for instances this cache did not hand out, which AssetManager uses to find
		/// the owning cache.
		/// </summary>
		public bool ReleaseGameObjectInstance(GameObject instance)
		{
			if(!instanceToAssetIdDict.ContainsKey(instance))
			{
				return false;
			}

			string assetId = instanceToAssetIdDict[instance];
			instanceToAssetIdDict.Remove(instance);

			var instances = assetIdToInstancesDict.ContainsKey(assetId) ? assetIdToInstancesDict[assetId] : null;
			if(instances == null)
			{
				instances = new Stack<GameObject>();
				assetIdToInstancesDict[assetId] = instances;
			}

			instance.SetActive(false);

			// Unparenting keeps the pooled instance from being destroyed along with its former
			// parent.
			instance.transform.parent = null;
			instances.Push(instance);

			return true;
		}

		public bool DestroyGameObjectInstance(GameObject instance)
		{
			if(!instanceToAssetIdDict.ContainsKey(instance))
			{
				return false;
			}

			instanceToAssetIdDict.Remove(instance);

			instance.SetActive(false);
            instance.transform.parent = null;

			UnityEngine.Object.Destroy(instance);

			return true;
		}

		public string Dump()
		{
			StringBuilder sb = new StringBuilder();

			if(idToAssetDict.Count > 0)
			{
				sb.AppendLine("Assets:");
				foreach(var asset in idToAssetDict)
				{
					sb.AppendFormat("{0}, count: {1}\n", asset.Key, asset.Value);
				}
			}

			return sb.ToString();
		}
	}
}
