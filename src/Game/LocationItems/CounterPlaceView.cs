/*
 * Shows the dish sitting on a counter place and makes the place pressable while food is there. It
 * listens to the CounterPlaceLogic on the same GameObject. On Ready it creates and scales in the
 * dish model, and on PickedUp it hands the model back to the AssetManager. Setup must run after
 * the logic component exists.
 */
using UnityEngine;
using System;
using Configs;
using Assets;
using Gfx;
using Utils;
using Sounds;

namespace Game.LocationItems
{
    public class CounterPlaceView : MonoBehaviour, ILocationPlaceView
    {
        private static readonly Vector3 ModelEndScale = new Vector3(1.4f, 1.4f, 1.4f);
        private static readonly Vector3 ColliderSize = new Vector3(24, 40, 20);
        private static readonly Vector3 ColliderCenter = new Vector3(0, 0, 0);
        
        private CounterPlaceLogic logic;
        private BoxCollider viewCollider;
        private GameObject foodModel;
        /// <summary>
        /// This blocks a second bump and click sound while the first bump is still playing. It is
        /// reset by the tween's completion callback.
        /// </summary>
        private bool playingPressedFx;
        
        public CounterPlaceView()
        {
            
        }
        
        public void Setup()
        {
            logic = GetComponent<CounterPlaceLogic>();
            logic.Ready += OnReady;
            logic.PickedUp += OnPickedUp;

            viewCollider = base.gameObject.AddComponent<BoxCollider>();
            viewCollider.center = ColliderCenter;
            viewCollider.size = ColliderSize;
        }

        public ILocationPlaceLogic GetPressedLogic()
        {
            // The place only counts as pressed while it holds food, so empty places never return
            // their logic.
            bool canBePressed = logic.FoodId != null && InputUtil.IsPressed(viewCollider);
            
            if (canBePressed && !playingPressedFx)
            {
                playingPressedFx = true;
                GfxManager.Instance.TweenScaleBump(base.transform, OnScaleBumpCompleted);
                SoundManager.Instance.PlayFx("SoundFx/click_game_object");
            }

            return canBePressed ? logic : null;
        }
        
        private void OnReady(object sender, EventArgs args)
        {
            FoodConfig foodConfig = ConfigFactory.Instance.GetConfig<FoodConfig>(logic.FoodId);
            
            // The dish model is parented to the place and spawned at its position.
            foodModel = AssetManager.Instance.GetGameObjectInstance(foodConfig.ModelId, base.transform.position, base.transform);

            if ((foodConfig.Feature & FoodFeature.Special) == FoodFeature.Special)
            {
                // An instance from GetGameObjectInstance may already carry the named particle
                // child. In that case its particles are cleared instead of a second emitter being
                // added.
                Transform particleTransform = foodModel.transform.Find("__specialFoodParticles__");
                
                if (particleTransform == null)
                {
                    var particle = GfxManager.Instance.CreateStarFlowParticle(base.transform.position);
                    var transform = particle.transform;
                    transform.name = "__specialFoodParticles__";
                    transform.localScale = Vector3.one * 0.3f;
                    transform.parent = foodModel.transform;
                }
                else
                {
                    particleTransform.particleSystem.Clear();
                }
            }
            
            // The model is scaled in to 1.4. OnPickedUp puts the scale back to 1 before the model
            // is released.
            GfxManager.Instance.TweenScaleIn(foodModel.transform, ModelEndScale);
            GameObjectUtil.SetLayerRecursively(foodModel, "LightAffected");
        }

        private void OnPickedUp(object sender, System.EventArgs args)
        {
            // The model is detached and its scale reset before release, so it leaves without the
            // place as its parent and without the 1.4 scale.
            foodModel.transform.parent = null;
            foodModel.transform.localScale = new Vector3(1, 1, 1);
            AssetManager.Instance.ReleaseGameObjectInstance(foodModel);
            foodModel = null;
        }
        
        private void OnScaleBumpCompleted()
        {
            playingPressedFx = false;
        }
        
        public int PressPriority
        {
            get
            {
                // Counter places share priority 4 with CounterView.
                return 4;
            }
        }
    }
}
