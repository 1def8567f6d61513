/*
 * Runs callbacks after a delay counted in scaled frame time, from one component added on first use
 * to the shared persistent object. Invoke stores the action and its remaining delay under a new
 * integer id in two parallel dictionaries. Each Update subtracts deltaTime from every delay and,
 * once a delay reaches zero or below, calls the action and drops both entries. Cancelling keeps
 * the entry but nulls its action, so the entry is removed without a call when its delay runs out.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Utils;

namespace Utils {
    public class DelayedInvocation : MonoBehaviour {

        private static int idCount = 0;

        private static DelayedInvocation instance;
        private Dictionary<int, System.Action> idToActionDict = new Dictionary<int, System.Action>();
        private Dictionary<int, float> idToDelayDict = new Dictionary<int, float>();



        /******************************
         * Static
         ******************************/

        public static int Invoke(System.Action action, float delay) {
            return Instance._Invoke(action, delay);
        }

        public static void CancelInvoke(int id) {
            Instance._CancelInvoke(id);
        }

        private static DelayedInvocation Instance {
            get {
                if (instance == null) {
                    instance = GameObjectUtil.PersistentGameObject.AddComponent<DelayedInvocation>();
                }
                return instance;
            }
        }
        /******************************
         * Instance
         ******************************/
        private int _Invoke(Action action, float delay) {
            int id = idCount++;
            this.idToActionDict.Add(id, action);
            this.idToDelayDict.Add(id, delay);
            return id;
        }

        private void _CancelInvoke(int id) {
            if (idToActionDict.ContainsKey(id)) {
                idToActionDict[id] = null;
            }
        }

        void Update() {
            if (idToActionDict.Count > 0) {
                var keys = idToActionDict.Keys;
                // Keys are copied because this loop removes entries and a callback may call
                // Invoke; ids added that way wait for the next frame.
                int[] keysArray = new int[keys.Count];
                keys.CopyTo(keysArray, 0);
                for (int i = 0; i < keysArray.Length; i++) {
                    int key = keysArray[i];
                    this.idToDelayDict[key] -= Time.deltaTime;
                    if (this.idToDelayDict[key] <= 0) {
                        if (idToActionDict[key] != null) {
                            idToActionDict[key]();
                        }
                        this.idToActionDict.Remove(key);
                        this.idToDelayDict.Remove(key);
                    }
                }
            }
        }

    }
}
