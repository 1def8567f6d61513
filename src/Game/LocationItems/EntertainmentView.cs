/*
 * Shows the model for an entertainment spot and makes it pressable while it needs fixing. The
 * model and collider are rebuilt from EntertainmentLogic whenever the config or the fixing
 * progress changes. When the config lists several props, the progress picks which one to show.
 * Setup must run after the EntertainmentLogic on the same GameObject exists.
 */
using UnityEngine;
using Assets;
using Configs;
using Utils;
using Gfx;
using System;
using Sounds;

namespace Game.LocationItems
{
    public class EntertainmentView : MonoBehaviour, ILocationPlaceView
    {
        private GameObject model;
        private string modelAssetId;
        private BoxCollider viewCollider;
        private bool playingPressedFx;

        public EntertainmentView()
        {
            
        }

        public void Setup()
        {
            // The collider is added before CreateModels, which enables or disables it.
            viewCollider = base.gameObject.AddComponent<BoxCollider>();

            Logic = GetComponent<EntertainmentLogic>();
            Logic.ConfigChanged += OnLogicChanged;
            Logic.FixingProgressChanged += OnLogicChanged;
            
            CreateModels();
        }

        private void OnLogicChanged(object sender, System.EventArgs args)
        {
            CreateModels();
        }
        
        private void CreateModels()
        {
            EntertainmentConfig entertainmentConfig = Logic.Config;
            
            if (entertainmentConfig != null)
            {
                // A single Prop takes precedence over the Props list.
                if (entertainmentConfig.Prop != null)
                {
                    CreateProp(entertainmentConfig.Prop);
                }
                else if (entertainmentConfig.Props != null)
                {                    
                    int index;
                    
                    // Props[0] is the fixed look. The other entries run from least to most broken
                    // as progress drops.
                    if (Logic.FixingProgress == 1 || entertainmentConfig.Props.Count < 2)
                    {
                        index = 0;
                    }
                    else
                    {
                        // The result runs from 1 to Count-1. With 4 props, progress 0 gives index
                        // 3, 0.5 gives index 2 and 0.99 gives index 1.
                        index = Mathf.RoundToInt((1 - Logic.FixingProgress) * (entertainmentConfig.Props.Count - 2)) + 1;
                    }

                    CreateProp(entertainmentConfig.Props[index]);
                }
            }
            else if (model != null)
            {
                AssetManager.Instance.DestroyGameObjectInstance(model);
                model = null;
                modelAssetId = null;

            }

            // With no config or a zero collider size, the spot can't be pressed.
            if (entertainmentConfig == null || entertainmentConfig.ColliderSize == Vector3.zero)
            {
                viewCollider.enabled = false;
            }
            else
            {
                viewCollider.enabled = true;
                viewCollider.size = entertainmentConfig.ColliderSize;
                viewCollider.center = entertainmentConfig.ColliderCenter;
            }
        }

        private void CreateProp(PropConfig propConfig)
        {
            // A new model is only built when the asset id changes, so progress steps that map to
            // the same prop do not recreate it.
            if (modelAssetId != propConfig.ModelId)
            {
                modelAssetId = propConfig.ModelId;
                
                if (model != null)
                {
                    AssetManager.Instance.DestroyGameObjectInstance(model);
                }

                model = PropUtil.Create(propConfig, this.transform.position, this.transform);
                // The model copies the spot's rotation.
                model.transform.rotation = this.transform.rotation;
                GameObjectUtil.SetLayerRecursively(model, "LightAffected");
            }
        }
        
        public EntertainmentLogic Logic { get; private set; }

        public ILocationPlaceLogic GetPressedLogic()
        {
            // Only an unfixed spot with an enabled collider can be pressed.
            if (!Logic.IsFixed && viewCollider.enabled && InputUtil.IsPressed(viewCollider))
            {
                if (!playingPressedFx)
                {
                    playingPressedFx = true;
                    GfxManager.Instance.TweenScaleBump(base.transform, OnScaleBumpCompleted);
                    SoundManager.Instance.PlayFx("SoundFx/click_game_object");
                }
                
                return Logic;
            }
            
            return null;
        }
        
        private void OnScaleBumpCompleted()
        {
            playingPressedFx = false;
        }
        
        public int PressPriority
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// The model must already exist. The bump only starts when the model is at unit scale, so
        /// it is not stacked on a scale tween that is still running. The burst and its sound come
        /// after the delay.
        /// </summary>
        public void ShowPurchasedFx(float delay)
        {
            if (model.transform.localScale == Vector3.one)
            {
                GfxManager.Instance.TweenScaleBump(model.transform, 1.04f, 1, delay);
            }

            DelayedInvocation.Invoke(CreatePurchasedBurst, delay);
        }
        
        private void CreatePurchasedBurst()
        {
            SoundManager.Instance.PlayFx("SoundFx/diamond_up");

            // The burst is centred on the spot's bounds and is skipped when GetBounds finds none.
            Bounds? bounds = GameObjectUtil.GetBounds(base.gameObject);
            
            if (bounds.HasValue)
            {
                GfxManager.Instance.CreateStarBurstParticle(bounds.Value.center, 
                    App.AppQualityOptions.SmallStarBurstParticleCount);
            }
        }
    }
}
