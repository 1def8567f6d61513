/*
 * Builds the visible parts of a customer from a CharacterConfig: main model, prop models, body
 * texture, collider and animations. It then hands the config to CustomerLogic and initializes
 * CustomerView. Work is reused between calls: props are rebuilt for every new config, while the
 * main model and texture are replaced only when their ids change.
 */
using System.Collections.Generic;
using UnityEngine;

using Utils;
using Configs;
using Assets;

namespace Game.Characters
{
    public class CustomerSetup : MonoBehaviour
    {
        #region Fields
        private CharacterConfig prevConfig; // used to reload only when necessary

        // these stay the same when only props change, only destroyed if model is different
        private string prevMainModelId;
        private string prevBodyTextureId;
        private GameObject mainModel;
        private IList<GameObject> propModels = new List<GameObject>();
        #endregion
        #region Methods
        public void Setup(CharacterConfig config)
        {
            // The same config reference means there is nothing to rebuild.
            if(prevConfig == config) return;
            prevConfig = config;
            AssetManager assetManager = AssetManager.Instance;

            // Props are rebuilt for every new config, even when the main model is kept.
            if(propModels.Count > 0) //remove all prop models before loading new ones
            {
                for(int i = 0; i < propModels.Count; ++i)
                {
                    GameObject go = propModels[i];
                    go.transform.parent = null; // avoid limited prefab!
                    assetManager.ReleaseGameObjectInstance(go);
                }
                propModels.Clear();
            }

            bool modelChanged = false;
            if(prevMainModelId != config.MainModelId)
            {
                prevMainModelId = config.MainModelId;
                modelChanged = true;

                if(mainModel != null) //destroy main model if it exists
                {
                    mainModel.transform.parent = null; // avoid limited prefab!
                    assetManager.ReleaseGameObjectInstance(mainModel);
                }

                mainModel = PropUtil.Create(config.MainModelId, gameObject.transform);
                mainModel.name = "MainModel";
                // Both brow children must exist in the model; Find returns null otherwise and the
                // call throws.
                mainModel.transform.Find("L_Brow").gameObject.SetActive(false);
                mainModel.transform.Find("R_Brow").gameObject.SetActive(false);

                // The event listener and animations are added only when the model has no Animation
                // component yet.
                if(mainModel.animation == null) SetupAnimations(mainModel);
            }

            IList<CharacterPropConfig> props = config.Props;
            if(props != null)
            {
                Transform mainModelTransform = mainModel.transform;
                for(int i = 0; i < props.Count; ++i)
                {
                    CharacterPropConfig prop = props[i];
                    // A null ParentName attaches the prop to the model root; otherwise it goes
                    // under the named child of the main model.
                    Transform parent = prop.ParentName == null ? mainModelTransform : mainModelTransform.Find(prop.ParentName);
                    propModels.Add(PropUtil.Create(prop.ModelId, parent));
                }
            }

            CustomerView view = GetComponent<CustomerView>();
            // A newly created model needs the texture applied even if its id equals the previous
            // one.
            if(modelChanged || prevBodyTextureId != config.BodyTextureId)
            {
                prevBodyTextureId = config.BodyTextureId;
                Texture texture = assetManager.GetTexture(config.BodyTextureId);
                view.SetBodyTexture(texture);
            }

            CapsuleCollider collider = GetComponent<CapsuleCollider>();
            // Fixed capsule along Y, centered 20 up with height 60, so it spans y = -10 to 50 in
            // local space with radius 20.
            collider.center = new Vector3(0, 20, 0);
            collider.radius = 20f;
            collider.height = 60f;
            collider.direction = 1; // Y-Axis

            GetComponent<CustomerLogic>().Setup(config); // logic before view!
            view.Setup();

            // Runs last so the newly created model and props also get the layer.
            GameObjectUtil.SetLayerRecursively(gameObject, "LightAffected");
        }

        /// <summary>
        /// Adds an AnimationEventListener and an Animation component to the model and registers
        /// every customer clip by resource path.
        /// </summary>
        private static void SetupAnimations(GameObject model)
        {
            model.AddComponent<AnimationEventListener>();

            Animation animation = model.AddComponent<Animation>();
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_eating_left");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_eating_right");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_eating_short_breather_left");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_eating_short_breather_right");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_reading_menu");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_sitting_idle");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_sitting_to_reading");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_standing_idle_1");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_standing_idle_2");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_standing_idle_3");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_standing");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_waiting_bill_long");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_waiting_bill_short");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_walk");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_waving_left_long");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_waving_left_short");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_waving_right_long");
            AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_waving_right_short");
        }
        #endregion
    }
}
