/*
 * Reports remote load results through DataLoaded, as true with the loaded bytes or false with
 * null. IsSupported returns false, so callers that check it skip Load and Save.
 */
using System;
using Events;

namespace Saves {
    public class RemoteStorage {
        public event Action<bool, byte[]> DataLoaded;

        private void OnLoadSnapshotSucceeded(object sender, EventArgs<byte[]> e) {
            if (DataLoaded != null) {
                DataLoaded(true, e.Value);
            }
        }

        private void OnLoadSnapshotFailed(object sender, EventArgs e) {
            if (DataLoaded != null) {
                DataLoaded(false, null);
            }
        }

        public void Load(string name) {
        }

        public void Save(string name, byte[] data) {
        }

        public bool IsSupported {
            get { return false; }
        }
    }
}
