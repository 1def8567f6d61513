/*
 * Declares the asset cache contract: assets are requested by string id, and readiness is reported
 * through per-asset and all-assets events or polled. Loaded textures, animation clips and game
 * object instances are then fetched by the same id.
 */
using System;
using System.Collections.Generic;

namespace Assets
{
    [Flags]
    public enum AssetClassification
    {
        None = 0x00,
        Phone = 0x01,
        Phone2x = 0x02,
        PhoneWide = 0x04,
        PhoneWide2x = 0x08,
        Pad = 0x10,
        Pad2x = 0x20,
        /// <summary>
        /// Universal combines all six device bits, so its value is 0x3F.
        /// </summary>
        Universal = Phone | Phone2x | PhoneWide | PhoneWide2x | Pad | Pad2x
    }

    public delegate void AssetReadyHandler(string assetId);

    public interface IAssetCache
    {
        event AssetReadyHandler AssetReady;
        event AssetReadyHandler AllAssetsReady;

        void LoadAsset(string id, bool unloadBundle = true);
        void RemoveAsset(string id);
        void Clear();
        bool HasAsset(string id);
        bool AreAssetReady(ICollection<string> ids);
        bool IsAssetReady(string id);

        UnityEngine.Texture GetTexture(string id);
        UnityEngine.AnimationClip GetAnimationClip(string id);

        /// <summary>
        /// When omitted, position is the zero vector and there is no parent.
        /// </summary>
        UnityEngine.GameObject GetGameObjectInstance(string id, UnityEngine.Vector3 position = default(UnityEngine.Vector3), UnityEngine.Transform parent = null);
        bool ReleaseGameObjectInstance(UnityEngine.GameObject instance);
        bool DestroyGameObjectInstance(UnityEngine.GameObject instance);
    }
}
