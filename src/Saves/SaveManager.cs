/*
 * Owns the current user profile: it loads the profile from local storage or creates and saves a
 * new one, and writes it back locally and, when supported, remotely. A remote check runs as a
 * single pending request. The caller's callback is stored, remote data is compared with the local
 * profile and reported as a conflict flag, and the remote profile is kept until
 * ResolveRemoteConflict adopts or discards it.
 */
using System;
using UnityEngine;

namespace Saves {
    public class SaveManager {
        /// <summary>
        /// Local and remote saves use the same name.
        /// </summary>
        private const string LocalSaveKey = "pdsave";
        private const string RemoteSaveKey = "pdsave";

        private static SaveManager instance;

        private LocalStorage localStorage = new LocalStorage();
        private RemoteStorage remoteStorage = new RemoteStorage();

        private UserProfile remoteProfile;

        private Action<bool> requestRemoteDataConflictStatusCallback;

        public static SaveManager Instance {
            get {
                if (instance == null) {
                    instance = new SaveManager();
                }
                return instance;
            }
        }

        private SaveManager() {
        }

        public void SaveLocalUserProfile() {
            byte[] bytes = UserProfile.Serialize();

            localStorage.Set(LocalSaveKey, bytes);
            if (remoteStorage.IsSupported) {
                remoteStorage.Save(RemoteSaveKey, bytes);
            }
        }

        /// <summary>
        /// A missing, empty or unreadable save leads to a fresh profile that is written to disk at
        /// once, so UserProfile is assigned in every branch.
        /// </summary>
        public void LoadLocalUserProfile() {
            byte[] bytes = localStorage.Get(LocalSaveKey);
            if (bytes != null && bytes.Length > 0) {
                UserProfile = UserProfile.CreateFromBytes(bytes);
                if (UserProfile == null) {
                    Debug.Log("Error reading local user profile, creating new one");
                    CreateNewUserProfile();
                } else {
                    Debug.Log(string.Format("Loaded local profile guid: {0} timestamp: {1}", UserProfile.Guid, new DateTime(UserProfile.TimeStamp)));
                }
            } else {
                Debug.Log("No local user profile found, creating new one");
                CreateNewUserProfile();
            }
        }

        /// <summary>
        /// Only one request may be pending, and a second call before the callback runs throws.
        /// Without remote support, the callback runs synchronously with false.
        /// </summary>
        public void RequestRemoteDataConflictStatus(Action<bool> callback) {
            if (requestRemoteDataConflictStatusCallback != null) {
                throw new InvalidOperationException("Operation is in progress");
            }

            requestRemoteDataConflictStatusCallback = callback;

            if (remoteStorage.IsSupported) {
                Debug.Log("Loading remote profile");
                remoteStorage.DataLoaded += OnDataLoaded;
                remoteStorage.Load(RemoteSaveKey);
            } else {
                Debug.Log("Remote storage is not supported");
                InvokeRequestRemoteDataConflictStatusCallback(false);
            }
        }

        /// <summary>
        /// Unsubscribing first means each request handles exactly one load result.
        /// </summary>
        private void OnDataLoaded(bool success, byte[] data) {
            Debug.Log("Remote data loaded, success: " + success);
            remoteStorage.DataLoaded -= OnDataLoaded;
            if (success) {
                remoteProfile = UserProfile.CreateFromBytes(data);
                if (remoteProfile == null) {
                    Debug.Log("No remote profile");
                } else {
                    Debug.Log(string.Format("Loaded remote profile guid: {0} timestamp: {1}", remoteProfile.Guid, new DateTime(remoteProfile.TimeStamp)));
                }

                // A conflict means the remote profile has another guid or a newer timestamp. With
                // the same guid, remote 500 against local 400 gives true, and remote 300 gives
                // false; no remote profile gives false.
                bool hasConflict = remoteProfile != null && (remoteProfile.Guid != UserProfile.Guid || remoteProfile.TimeStamp > UserProfile.TimeStamp);
                InvokeRequestRemoteDataConflictStatusCallback(hasConflict);
            } else {
                InvokeRequestRemoteDataConflictStatusCallback(false);
            }
        }

        /// <summary>
        /// The pending field is cleared before the call, so the callback may start a new request
        /// without hitting the in-progress check.
        /// </summary>
        private void InvokeRequestRemoteDataConflictStatusCallback(bool hasConflict) {
            Action<bool> callback = requestRemoteDataConflictStatusCallback;
            requestRemoteDataConflictStatusCallback = null;
            callback(hasConflict);
        }

        /// <summary>
        /// Adopts the remote profile when asked, then forgets it either way; nothing is written to
        /// storage here.
        /// </summary>
        public void ResolveRemoteConflict(bool useRemote) {
            if (useRemote) {
                UserProfile = remoteProfile;
            }
            remoteProfile = null;
        }

        private void CreateNewUserProfile() {
            UserProfile = UserProfile.CreateNew();
            localStorage.Set(LocalSaveKey, UserProfile.Serialize());
        }

        public UserProfile UserProfile { get; private set; }
    }
}
