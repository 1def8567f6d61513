/*
 * Pools scene objects created from Resources assets, keyed by resource path. GetGameObjectInstance
 * either reuses a released instance for that path, after resetting its transform and reactivating
 * it, or instantiates a new one from the loaded asset. Either way it records which path the
 * instance came from. ReleaseGameObjectInstance uses that record to put the instance, deactivated
 * and unparented, back on its path's stack, so an instance can be released only if it came from
 * this class. Both dictionaries are static and shared by every caller. DestroyGameObjectInstances
 * destroys both the pooled and the handed-out instances and empties both maps.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


namespace Assets
{
	public static class ResourceCache
	{
        /// <summary>
        /// Per path, a stack of released, inactive instances waiting for reuse.
        /// </summary>
        private static Dictionary<string, Stack<GameObject>> pathToIstancesDict = new Dictionary<string, Stack<GameObject>>();
        /// <summary>
        /// Holds every instance that has been handed out and not yet released, mapped to its path.
        /// </summary>
        private static Dictionary<GameObject, string> instanceToPathDict = new Dictionary<GameObject, string>();


        public static UnityEngine.Object GetAsset(string path)
        {
            return Resources.Load(path);
        }

        public static void UnloadAsset(UnityEngine.Object asset)
        {
            Resources.UnloadAsset(asset);
        }

        public static GameObject GetGameObjectInstance(string path)
        {
            GameObject instance;
            Stack<GameObject> istances = pathToIstancesDict.ContainsKey(path) ? pathToIstancesDict[path] : null;
            if (istances != null && istances.Count > 0)
            {
                instance = istances.Pop();
                Transform t = instance.transform;
                // A pooled instance keeps where its last user left it, so it is reset to the
                // origin, no rotation and unit scale.
                t.position = Vector3.zero;
                t.rotation = Quaternion.identity;
                t.localScale = Vector3.one;
                instance.SetActive(true);
            }
            else
            {
                UnityEngine.Object instanceTemplate = Resources.Load(path);
                // An unknown path returns null and records nothing.
                if (instanceTemplate == null)
                    return null;
                instance = (GameObject)UnityEngine.Object.Instantiate(instanceTemplate);
            }
            // Recorded for both reused and new instances so that a later release can find the
            // stack.
            instanceToPathDict[instance] = path;
            return instance;
        }

        public static void ReleaseGameObjectInstance(GameObject instance)
        {
            // A second release of the same instance throws, because the first release removed its
            // record.
            if (!instanceToPathDict.ContainsKey(instance))
                throw new ArgumentException("Can't release instance: " + instance);

            string path = instanceToPathDict[instance];
            instanceToPathDict.Remove(instance);
            Stack<GameObject> istances = pathToIstancesDict.ContainsKey(path) ? pathToIstancesDict[path] : null;
            if (istances == null)
            {
                istances = new Stack<GameObject>();
                pathToIstancesDict[path] = istances;
            }
            instance.SetActive(false);
            // Detached so that destroying its former parent does not destroy the pooled object.
            instance.transform.parent = null;
            istances.Push(instance);
        }

        public static void DestroyGameObjectInstances()
        {
            foreach (KeyValuePair<string, Stack<GameObject>> pair in pathToIstancesDict)
            {
                foreach (GameObject instance in pair.Value)
                    UnityEngine.Object.Destroy(instance);
            }
            // Instances still handed out are destroyed too, so callers still holding them end up
            // with destroyed objects.
            foreach (KeyValuePair<GameObject, string> pair in instanceToPathDict)
                UnityEngine.Object.Destroy(pair.Key);
            pathToIstancesDict.Clear();
            instanceToPathDict.Clear();
        }
    }
}
