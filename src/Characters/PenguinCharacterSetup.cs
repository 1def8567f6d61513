/*
 * Builds a penguin from a CharacterConfig. It creates the main model under the view, attaches
 * props, optionally adds a capsule collider, then applies textures, animations and the light
 * layer. view.Setup runs last because it looks up the child named MainModel and its
 * AnimationEventListener, so both must exist before the call.
 */
using Configs;
using Game.Characters;
using System.Collections.Generic;
using UnityEngine;
using Utils;


namespace Characters
{
    public static class PenguinCharacterSetup
    {
        public static void Setup(CharacterConfig config, PenguinCharacterView view, bool createCollider)
        {
            GameObject model = PropUtil.Create(config.MainModelId, view.gameObject.transform);
            // The view's lookup paths all start with this name.
            model.name = "MainModel";
            IList<CharacterPropConfig> props = config.Props;
            if (props != null)
            {
                Transform parent = model.transform;
                for (int i = 0; i < props.Count; i++)
                {
                    CharacterPropConfig propConfig = props[i];
                    // A prop with no ParentName goes on the model root; otherwise it goes on the
                    // child found by that name or path under the model.
                    Transform propParent = (propConfig.ParentName == null) ? parent : parent.Find(propConfig.ParentName);
                    PropUtil.Create(propConfig.ModelId, propParent);
                }
            }
            if (createCollider)
            {
                CapsuleCollider collider = view.gameObject.AddComponent<CapsuleCollider>();
                // Given in the view's local space: centred 20 units up, 60 tall along y, with
                // radius 20.
                collider.center = new Vector3(0, 20, 0);
                collider.radius = 20f;
                collider.height = 60f;
                collider.direction = 1;	// y-Axis
            }
            if (config.BodyTextureId != null)
            {
                Texture bodyTexture = Assets.AssetManager.Instance.GetTexture(config.BodyTextureId);
                view.SetBodyTexture(bodyTexture);
            }
            if (config.HeadTextureId != null)
            {
                Texture headTexture = Assets.AssetManager.Instance.GetTexture(config.HeadTextureId);
                view.SetHeadTexture(headTexture);
            }
            if (config.AnimationIds != null)
            {
                // PenguinCharacterViewBase.Setup reads this component as modelAnimation.
                Animation composedAnimation = model.AddComponent<Animation>();
                AnimationUtil.AddAnimationClip(composedAnimation, config.AnimationIds);
            }
            // For now all penguins are affected by light, since each one can carry an item
            GameObjectUtil.SetLayerRecursively(view.gameObject, "LightAffected");
            // Add callbacks
            model.AddComponent<AnimationEventListener>();
            view.Setup();
        }
    }
}
