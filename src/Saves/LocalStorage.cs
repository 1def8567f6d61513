/*
 * Stores byte arrays as files named by key under Unity's persistent data path. Get returns null
 * when the file is absent or reading fails, and both methods log and swallow IO errors.
 */
using System.IO;
using UnityEngine;

namespace Saves {
    public class LocalStorage {
        public byte[] Get(string key) {
            string filePath = Application.persistentDataPath + "/" + key;
            if (!File.Exists(filePath)) {
                return null;
            }

            byte[] bytes = null;
            try {
                bytes = File.ReadAllBytes(filePath);;
            } catch (System.Exception ex) {
                UnityEngine.Debug.Log("Error reading data: " + ex.Message + ", " + ex.ToString());
            }
            return bytes;
        }

        public void Set(string key, byte[] bytes) {
            string filePath = Application.persistentDataPath + "/" + key;
            try {
                File.WriteAllBytes(filePath, bytes);
            } catch (System.Exception ex) {
                UnityEngine.Debug.Log("Error writing data: " + ex.Message + ", " + ex.ToString());
            }
        }
    }
}
