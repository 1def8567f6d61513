/*
 * Helpers for GameObject hierarchies: setting a layer on an object and all its descendants,
 * merging renderer bounds, and an object created on first use and kept across scene loads for
 * other utilities to attach components to.
 */
using UnityEngine;

namespace Utils {
    public static class GameObjectUtil {
        private static GameObject persistentGameObject;
        public static void SetLayerRecursively(GameObject gameObject, int layer) {
            gameObject.layer = layer;
            foreach(Transform tr in gameObject.transform) {
                SetLayerRecursively(tr.gameObject, layer);
            }
        }

        public static void SetLayerRecursively(GameObject gameObject, string layerName) {
            // NameToLayer returns -1 for an unknown name, and that value is passed on unchanged.
            SetLayerRecursively(gameObject, LayerMask.NameToLayer(layerName));
        }

        public static Bounds? GetBounds(this GameObject gameObject) {
            var renderers = gameObject.GetComponentsInChildren<Renderer>();
            // Null means no renderer was found, which callers can tell apart from an empty box at
            // the origin.
            Bounds? bounds = null;
            for (int i = 0; i < renderers.Length; ++i) {
                if (bounds == null) {
                    bounds = renderers[i].bounds;
                } else {
                    Bounds merged = bounds.Value;
                    merged.Encapsulate(renderers[i].bounds);
                    bounds = merged;
                }
            }
            return bounds;
        }

        public static GameObject PersistentGameObject {
            get {
                // Unity's overloaded null check also catches a destroyed object, so a new one is
                // created.
                if (persistentGameObject == null) {
                    persistentGameObject = new GameObject("__persistent__");
                    GameObject.DontDestroyOnLoad(persistentGameObject);
                }
                return persistentGameObject;
            }
        }

    }

}
