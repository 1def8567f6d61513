/*
 * Presents a waiter on screen by reacting to WaiterLogic events that are subscribed in Awake.
 * Those events drive clip playback, path following, food and tray models on each wrist, blinking
 * and sleeping effects. The holdingFoodItemsPositions flags record which wrists hold food, and
 * each animation kind is resolved through a static table into one of four clip variants. A nested
 * proxy previews a skates upgrade: peek hides the current skates and shows the next ones, apply
 * destroys the hidden pair, and revert restores it. Setup must run after the model and clips
 * exist, because it looks up bones by path and starts a clip by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Assets;
using Configs;
using Events;
using Game.Gfx;
using Game.LocationItems;
using Gfx;
using Sounds;
using Utils;


namespace Game.Characters
{
    public class WaiterView : global::Characters.PenguinCharacterViewBase
    {
        public Game.LocationItems.IUpgradableItemView SkatesUpgradeView { get; private set; }


        /// <summary>
        /// Expected call order is PeekUpgrade followed by either ApplyUpgrade or RevertUpgrade,
        /// because both of those use the prev models that PeekUpgrade stores.
        /// </summary>
        private class SkatesUpgradeViewProxy : Game.LocationItems.IUpgradableItemView
        {
            public SkatesUpgradeViewProxy(WaiterView view)
            {
                waiterView = view;
                Logic = view.logic.SkatesUpgradeLogic;

                // The current skates are created at construction, so the proxy can be built only
                // once the foot bones exist; WaiterView.Setup creates it after base.Setup.
                this.CreateModels(false);
            }


            private void CreateModels(bool peekingNextUpgrade)
            {
                // The flag goes straight to GetUpgradeConfig. The constructor passes false and
                // PeekUpgrade passes true, and the config supplies separate left and right model
                // ids.
                var config = Logic.GetUpgradeConfig(peekingNextUpgrade) as SkatesUpgradeConfig;
                Transform leftFoot = waiterView.transform.Find("MainModel/Root/L_Leg/L_Foot");
                skateModelLeft = Utils.PropUtil.Create(config.LeftModelId, leftFoot);

                Transform rightFoot = waiterView.transform.Find("MainModel/Root/R_Leg/R_Foot");
                skateModelRight = Utils.PropUtil.Create(config.RightModelId, rightFoot);
            }


            public void PeekUpgrade()
            {
                // play upgrade fx.
                SoundManager.Instance.PlayFx("SoundFx/money_picked_up");

                // The current pair is hidden, not destroyed, so RevertUpgrade can reactivate it.
                skateModelLeft.SetActive(false);
                skateModelRight.SetActive(false);
                prevSkateModelLeft = skateModelLeft;
                prevSkateModelRight = skateModelRight;

                this.CreateModels(true);

                // show effect.
                GfxManager.Instance.CreateStarBurstParticle(waiterView.SkateShopTagPositions[0],
                    App.AppQualityOptions.SmallStarBurstParticleCount);
            }


            public void ApplyUpgrade()
            {
                // This keeps the previewed pair and destroys the hidden previous pair. The move
                // speed is then refreshed from the skates config.
                AssetManager.Instance.DestroyGameObjectInstance(prevSkateModelLeft);
                AssetManager.Instance.DestroyGameObjectInstance(prevSkateModelRight);
                prevSkateModelLeft = null;
                prevSkateModelRight = null;

                waiterView.SetupMoveSpeed();
            }


            public void RevertUpgrade()
            {
                // This destroys the previewed pair, shows the hidden pair again and moves it back
                // into the current fields.
                AssetManager.Instance.DestroyGameObjectInstance(skateModelLeft);
                AssetManager.Instance.DestroyGameObjectInstance(skateModelRight);
                prevSkateModelLeft.SetActive(true);
                prevSkateModelRight.SetActive(true);
                skateModelLeft = prevSkateModelLeft;
                skateModelRight = prevSkateModelRight;
                prevSkateModelLeft = null;
                prevSkateModelRight = null;
            }


            public void ShowPurchasedFx(float delay)
            {
            }


            public Game.LocationItems.IUpgradableItemLogic Logic { get; private set; }


            private WaiterView waiterView;
            private GameObject skateModelLeft, skateModelRight;
            private GameObject prevSkateModelLeft, prevSkateModelRight;
        }


        /// <summary>
        /// These are bit flags: Both equals 3 (Left | Right), so OR and XOR add and clear one side.
        /// The value is also the inner key of the animation lookup table.
        /// </summary>
        public enum FoodItemPosition
        {
            None = 0,
            Left = 1,
            Right = 2,
            Both = Left | Right,
        }


        /// <summary>
        /// Each kind maps to four clip names, one for each FoodItemPosition value.
        /// </summary>
        private enum AnimationKind
        {
            Idle,
            Rest,
            MovingFeetOnGroundSlow,
            MovingRightFootUpFast,
            RightFootPush,
        }


        /// <summary>
        /// When one wrist holds two trays, the first is moved 9 units forward and the second is
        /// placed 9 units back along the wrist's local z.
        /// </summary>
        private static readonly Vector3 FoodModelOffsetForward = new Vector3(0f, 0f, 9f);
        private static readonly Vector3 FoodModelOffsetBackward = new Vector3(0f, 0f, -9f);

        private const string FixingAnimationName = "waiter_fixing";

        /// <summary>
        /// Indexed by kind, then by the current food flags. Right (p2) maps to the "_with_tray"
        /// clip and Left (p1) to "_with_other_tray". For example, Rest with Both gives
        /// "waiter_rest_with_2_trays".
        /// </summary>
        private static Dictionary<AnimationKind, Dictionary<FoodItemPosition, string>> animationLookupDict;
        static WaiterView()
        {
            const FoodItemPosition p0 = FoodItemPosition.None;
            const FoodItemPosition p1 = FoodItemPosition.Left;
            const FoodItemPosition p2 = FoodItemPosition.Right;
            const FoodItemPosition p3 = FoodItemPosition.Both;
            animationLookupDict = new Dictionary<AnimationKind, Dictionary<FoodItemPosition, string>>()
            {
                {
                    AnimationKind.Idle,
                    new Dictionary<FoodItemPosition, string>()
                    {
                        { p0, "waiter_standing_idle_1"},
                        { p2, "waiter_standing_idle_1_with_tray"},
                        { p1, "waiter_standing_idle_1_with_other_tray"},
                        { p3, "waiter_standing_idle_1_with_2_trays"},
                    }
                },
                {
                    AnimationKind.Rest,
                    new Dictionary<FoodItemPosition, string>()
                    {
                        { p0, "waiter_rest"},
                        { p2, "waiter_rest_with_tray"},
                        { p1, "waiter_rest_with_other_tray"},
                        { p3, "waiter_rest_with_2_trays"},
                    }
                },
                {
                    AnimationKind.MovingFeetOnGroundSlow,
                    new Dictionary<FoodItemPosition, string>()
                    {
                        { p0, "waiter_moving_feet_on_ground_slow"},
                        { p2, "waiter_moving_feet_on_ground_slow_with_tray"},
                        { p1, "waiter_moving_feet_on_ground_slow_with_other_tray"},
                        { p3, "waiter_moving_feet_on_ground_slow_with_2_trays"},
                    }
                },
                {
                    AnimationKind.MovingRightFootUpFast,
                    new Dictionary<FoodItemPosition, string>()
                    {
                        { p0, "waiter_moving_right_foot_up_fast"},
                        { p2, "waiter_moving_right_foot_up_fast_with_tray"},
                        { p1, "waiter_moving_right_foot_up_fast_with_other_tray"},
                        { p3, "waiter_moving_right_foot_up_fast_with_2_trays"},
                    }
                },
                {
                    AnimationKind.RightFootPush,
                    new Dictionary<FoodItemPosition, string>()
                    {
                        { p0, "waiter_right_foot_push"},
                        { p2, "waiter_right_foot_push_with_tray"},
                        { p1, "waiter_right_foot_push_with_other_tray"},
                        { p3, "waiter_right_foot_push_with_2_trays"},
                    }
                }
            }; // end of animationLookupDict.
        } // end of static WaiterView.


        private WaiterLogic logic;
        /// <summary>
        /// This list holds a single slot that the SkateShopTagPositions getter overwrites and
        /// returns on each read.
        /// </summary>
        private List<Vector3> skateShopTagPositions = new List<Vector3>(1);
        /// <summary>
        /// The ids, food models and tray models for one side are parallel lists, so index i in each
        /// refers to the same carried item; adding and removing always touch all three together.
        /// </summary>
        private List<string> foodIdsLeft = new List<string>(), foodIdsRight = new List<string>();
        private List<GameObject> foodModelsLeft = new List<GameObject>(), foodModelsRight = new List<GameObject>();
        private Transform trayModelLocatorLeft, trayModelLocatorRight;
        private List<GameObject> trayModelsLeft = new List<GameObject>(), trayModelsRight = new List<GameObject>();
        private FoodItemPosition holdingFoodItemsPositions = FoodItemPosition.None;
        private SkateTrailEffect skateTrail;
        private ParticleSystem speedSkaterParticle;
        /// <summary>
        /// Slerp factor from 0 to 1 that turns the waiter toward the next path point; it resets to
        /// 0 each time a path point is passed.
        /// </summary>
        private float movingRotationProgress = 0f;
        /// <summary>
        /// Set on entering Moving so the move sound plays once, on the next walking update.
        /// </summary>
        private bool scheduleMoveSoundFx = false;
        private bool isSleeping = false;
        private ParticleSystem sleepingParticle;


        public WaiterLogic Logic
        {
            get { return logic; }
        }


        /// <summary>
        /// The seeker snaps the path's start and end to graph nodes instead of the exact positions.
        /// The logic events subscribed below drive everything else in this view.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Seeker seeker = this.GetComponent<Seeker>();
            seeker.startEndModifier.exactStartPoint = seeker.startEndModifier.exactEndPoint =
                Pathfinding.StartEndModifier.Exactness.SnapToNode;

            logic = this.GetComponent<WaiterLogic>();
            logic.Updated += this.OnUpdated;
            logic.Paused += this.OnPaused;
            logic.Unpaused += this.OnUnpaused;
            logic.StateChanged += this.OnStateChanged;
            logic.FoodPickedUp += this.OnFoodPickedUp;
            logic.FoodDropped += this.OnFoodDropped;
            logic.StartedFixing += this.OnStartedFixing;
            logic.StoppedFixing += this.OnStoppedFixing;
        }


        /// <summary>
        /// The fixing clip is played directly by name because it is not in the lookup table, and
        /// food and trays are hidden while it runs.
        /// </summary>
        private void OnStartedFixing(object sender, EventArgs args)
        {
            this.SetFoodVisibility(false);
            modelAnimation.CrossFade(FixingAnimationName, 0.3f);
        }


        /// <summary>
        /// Shows the food and trays again and returns to the Rest variant that matches the food
        /// currently held.
        /// </summary>
        private void OnStoppedFixing(object sender, EventArgs args)
        {
            this.SetFoodVisibility(true);
            this.PlayAnimation(AnimationKind.Rest);
        }


        private void SetFoodVisibility(bool isVisible)
        {
            // Set active for food and tray models.
            for (int i = 0; i < foodModelsLeft.Count; i++)
            {
                foodModelsLeft[i].SetActive(isVisible);
            }

            for (int i = 0; i < foodModelsRight.Count; i++)
            {
                foodModelsRight[i].SetActive(isVisible);
            }

            for (int i = 0; i < trayModelsLeft.Count; i++)
            {
                trayModelsLeft[i].SetActive(isVisible);
            }

            for (int i = 0; i < trayModelsRight.Count; i++)
            {
                trayModelsRight[i].SetActive(isVisible);
            }
        }


        /// <summary>
        /// Disabling the Animation component freezes the running clip; unpausing resumes it.
        /// </summary>
        private void OnPaused(object sender, EventArgs args)
        {
            modelAnimation.enabled = false;
        }


        private void OnUnpaused(object sender, EventArgs args)
        {
            modelAnimation.enabled = true;
        }


        public override void Setup()
        {
            base.Setup();

            // The move speed comes from the current skates upgrade config; it is set again after
            // ApplyUpgrade.
            this.SetupMoveSpeed();
            trayModelLocatorLeft = goTransform.Find("MainModel/Root/Torso/L_Shoulder/L_Elbow/L_Wrist");
            trayModelLocatorRight = goTransform.Find("MainModel/Root/Torso/R_Shoulder/R_Elbow/R_Wrist");
            this.SkatesUpgradeView = new WaiterView.SkatesUpgradeViewProxy(this);

            // This adds the single slot that SkateShopTagPositions writes into.
            skateShopTagPositions.Add(Vector3.zero);

            // Counters are decremented on each logic update. With integer Random.Range the upper
            // bound is exclusive, so the eyes stay open for 40–69 updates and the beak stays
            // closed for 90–119 updates.
            eyesUpdateCount = UnityEngine.Random.Range(40, 70);
            beakUpdateCount = UnityEngine.Random.Range(90, 120);

            // setup speed skate trail
            skateTrail = new SkateTrailEffect(goTransform, 2.5f, 1, 30);
            skateTrail.Start(2f);
            skateTrail.Start(-2f);

            // set animation.
            this.PlayAnimation(AnimationKind.Rest);
        }


        private void SetupMoveSpeed()
        {
            var config = logic.SkatesUpgradeLogic.GetUpgradeConfig(false) as SkatesUpgradeConfig;
            MoveSpeed = config.MoveSpeed;
        }


        /// <summary>
        /// The position is the midpoint of the two foot bones; for example, feet at (0,0,0) and
        /// (4,0,2) give (2,0,1). The same list instance is returned each time.
        /// </summary>
        public IList<Vector3> SkateShopTagPositions
        {
            get
            {
                Transform skateLeftTran = goTransform.Find("MainModel/Root/L_Leg/L_Foot");
                Transform skateRightTran = goTransform.Find("MainModel/Root/R_Leg/R_Foot");
                skateShopTagPositions[0] = Vector3.Lerp(skateLeftTran.position, skateRightTran.position, 0.5f);
                return skateShopTagPositions;
            }
        }


        /// <summary>
        /// The factor is multiplied in and DisableSpeedSkater divides by it. Matching pairs
        /// therefore restore the original value, for example 1 × 1.5 = 1.5 and then 1.5 / 1.5 = 1.
        /// </summary>
        public void EnableSpeedSkater(float speedFactor)
        {
            this.SpeedFactor *= speedFactor;
            skateTrail.Color = new UnityEngine.Color32(255, 255, 156, 255);
            speedSkaterParticle = GfxManager.Instance.CreateSpeedMoveParticle(transform);
        }


        /// <summary>
        /// Needs an earlier EnableSpeedSkater, because it stops the particle stored there before
        /// clearing the reference.
        /// </summary>
        public void DisableSpeedSkater(float speedFactor)
        {
            this.SpeedFactor /= speedFactor;
            skateTrail.Color = Color.white;
            speedSkaterParticle.enableEmission = false;
            speedSkaterParticle.loop = false;
            speedSkaterParticle.emissionRate = 0;
            speedSkaterParticle.Stop();
            speedSkaterParticle = null;
        }


        /// <summary>
        /// The left wrist fills first up to half the capacity (integer division), then the right.
        /// With capacity 4, items 1–2 go left and the rest go right. With capacity 3, one goes left
        /// and the rest go right. With capacity 1, half is 0, so everything goes right.
        /// </summary>
        private void OnFoodPickedUp(object sender, EventArgs<string> args)
        {
            int half = logic.FoodItemsCapacity / 2;
            if (foodIdsLeft.Count < half)
            {
                holdingFoodItemsPositions |= FoodItemPosition.Left;
                this.AttachFood(args.Value, foodIdsLeft, foodModelsLeft, trayModelsLeft, trayModelLocatorLeft);
            }
            else
            {
                holdingFoodItemsPositions |= FoodItemPosition.Right;
                this.AttachFood(args.Value, foodIdsRight, foodModelsRight, trayModelsRight, trayModelLocatorRight);
            }
        }


        /// <summary>
        /// A tray is created at the wrist locator and the food model is placed at the tray's
        /// "Food_Locator", so the food moves with its tray.
        /// </summary>
        private void AttachFood(string foodId, List<string> foodIdsList, List<GameObject> foodModelsList, List<GameObject> trayModelsList, Transform trayModelLocator)
        {
            // Create tray model and setup its position.
            Vector3 offset = Vector3.zero;
            // A second tray on a side pushes the existing first tray forward and places the new
            // one backward.
            if (foodIdsList.Count > 0)
            {
                offset = FoodModelOffsetBackward;
                trayModelsList[0].transform.localPosition = FoodModelOffsetForward;
            }

            GameObject trayModel = ResourceCache.GetGameObjectInstance("Prefabs/Props/Tray");
            // The tray copies the locator's world pose before parenting, so it starts aligned with
            // the wrist; the local position offset is applied after parenting.
            trayModel.transform.position = trayModelLocator.position;
            trayModel.transform.rotation = trayModelLocator.rotation;
            trayModel.transform.parent = trayModelLocator;
            trayModel.transform.localPosition = offset;
            GameObjectUtil.SetLayerRecursively(trayModel, "LightAffected");

            // Create food model:
            Transform foodLocator = trayModel.transform.Find("Food_Locator");
            var foodConfig = ConfigFactory.Instance.GetConfig<FoodConfig>(foodId);
            GameObject foodModel = AssetManager.Instance.GetGameObjectInstance(foodConfig.ModelId);
            foodModel.transform.position = foodLocator.position;
            foodModel.transform.rotation = foodLocator.rotation;
            foodModel.transform.parent = foodLocator;

            // Store models.
            foodIdsList.Add(foodId);
            foodModelsList.Add(foodModel);
            trayModelsList.Add(trayModel);
        }


        /// <summary>
        /// The left list is checked first, and any id not found there is treated as held on the
        /// right. XOR clears a side's bit only once that side is empty; the bit was set when that
        /// side got its first item.
        /// </summary>
        private void OnFoodDropped(object sender, EventArgs<string> args)
        {
            string foodId = args.Value;

            if (foodIdsLeft.Contains(foodId))
            {
                this.DropFood(foodId, foodIdsLeft, foodModelsLeft, trayModelsLeft, trayModelLocatorLeft);
                if (foodIdsLeft.Count == 0)
                {
                    holdingFoodItemsPositions ^= FoodItemPosition.Left;
                }
            }
            else
            {
                this.DropFood(foodId, foodIdsRight, foodModelsRight, trayModelsRight, trayModelLocatorRight);
                if (foodIdsRight.Count == 0)
                {
                    holdingFoodItemsPositions ^= FoodItemPosition.Right;
                }
            }
        }


        /// <summary>
        /// IndexOf finds the first match, so with duplicate ids the earliest one is dropped. Food
        /// goes back to AssetManager and the tray to ResourceCache, matching where each was
        /// obtained.
        /// </summary>
        private void DropFood(string foodId, List<string> foodIdsList, List<GameObject> foodModelsList, List<GameObject> trayModelsList, Transform trayModelLocator)
        {
            int index = foodIdsList.IndexOf(foodId);
            GameObject foodModel = foodModelsList[index];
            GameObject trayModel = trayModelsList[index];
            AssetManager.Instance.ReleaseGameObjectInstance(foodModel);
            ResourceCache.ReleaseGameObjectInstance(trayModel);

            foodIdsList.RemoveAt(index);
            foodModelsList.RemoveAt(index);
            trayModelsList.RemoveAt(index);

            // If only one food left - move it to the locator.
            if (foodIdsList.Count == 1)
            {
                // With one tray left on that side, it returns from its ±9 offset to the wrist
                // locator itself.
                trayModelsList[0].transform.localPosition = Vector3.zero;
            }
        }


        private void OnUpdated(object sender, EventArgs args)
        {
            skateTrail.Update();
            
            // Blinking and beak movement pause while sleeping. Eyes close for 5 updates per blink,
            // and the beak opens for 10 updates.
            if (!isSleeping)
            {
                if (--eyesUpdateCount <= 0)
                {
                    eyesOpen = !eyesOpen;
                    SetEyelidState(eyesOpen ? EyelidState.AllOpen : EyelidState.AllClosed);
                    eyesUpdateCount = eyesOpen ? UnityEngine.Random.Range(40, 70) : 5;
                }

                if (--beakUpdateCount <= 0)
                {
                    beakOpen = !beakOpen;
                    SetBeakState(beakOpen ? BeakState.Open : BeakState.Closed);
                    beakUpdateCount = beakOpen ? 10 : UnityEngine.Random.Range(90, 120);
                }
            }

            if (logic.State == WaiterLogic.WaiterState.Moving)
            {
                this.UpdateWalking();
            }
        }


        /// <summary>
        /// Each update snaps the position to the current path point and turns toward the next one.
        /// The slerp factor rises by 0.07 per update, so it is 0 on the first update and reaches 1
        /// after 15 steps (1.05 is clamped to 1).
        /// </summary>
        private void UpdateWalking()
        {
            if (!IsPathReady)
            {
                return;
            }

            // update position.
            var fromPoint = this.GetCurPathPoint();
            if (fromPoint != null)
            {
                goTransform.position = fromPoint.Value;

                // update rotation.
                var toPoint = this.GetNextPathPoint();
                if (toPoint != null)
                {
                    Vector3 direction = (toPoint.Value - fromPoint.Value).normalized;
                    // A zero direction, from two equal consecutive points, is skipped because
                    // LookRotation needs a non-zero vector.
                    if (direction != Vector3.zero)
                    {
                        Quaternion lookRotation = Quaternion.LookRotation(direction);
                        goTransform.rotation = Quaternion.Slerp(goTransform.rotation, lookRotation, movingRotationProgress);

                        if (movingRotationProgress < 1f)
                        {
                            movingRotationProgress += 0.07f;
                            if (movingRotationProgress > 1f)
                            {
                                movingRotationProgress = 1f;
                            }
                        }
                    }
                }
            }

            // move to next point.
            if (this.MoveToNextPathPoint())
            {
                movingRotationProgress = 0f;

                // arrived.
                if (logic.State == WaiterLogic.WaiterState.Moving)
                {
                    logic.ArrivedAtTargetPlace();
                }
            }

            if (scheduleMoveSoundFx)
            {
                SoundManager.Instance.PlayFx("SoundFx/waiter_moves", false);
                scheduleMoveSoundFx = false;
            }
        }


        private void OnStateChanged(object sender, EventArgs args)
        {
            switch (logic.State)
            {
            case WaiterLogic.WaiterState.Moving:
                scheduleMoveSoundFx = true;
                this.FindPathToTarget(logic.TargetPosition);
                this.PlayAnimation(AnimationKind.RightFootPush);
                // CrossFadeQueued starts the slow moving clip after the push clip finishes, so a
                // move begins with one push.
                modelAnimation.CrossFadeQueued(this.ConvertAnimationKindToName(AnimationKind.MovingFeetOnGroundSlow), 0.3f);
                break;
            case WaiterLogic.WaiterState.Idle:
                scheduleMoveSoundFx = false;
                this.PlayAnimation(AnimationKind.Rest);
                break;
            case WaiterLogic.WaiterState.Sleeping:
                this.SetIsSleeping(true);
                break;
            }

            // Any state other than Sleeping ends sleeping. The effect is undone only when sleeping
            // was active.
            if (isSleeping && logic.State != WaiterLogic.WaiterState.Sleeping)
            {
                this.SetIsSleeping(false);
            }
        }


        private void SetIsSleeping(bool isSleeping)
        {
            this.isSleeping = isSleeping;

            if (isSleeping)
            {
                // Falling asleep closes the eyes and beak and spawns the Z particle 40 units above
                // the waiter. Waking reopens only the eyes; the beak stays closed until its
                // counter toggles it.
                SetEyelidState(EyelidState.AllClosed);
                SetBeakState(BeakState.Closed);

                sleepingParticle = GfxManager.Instance.CreateParticle(base.transform.position + new Vector3(0, 40, 0), "Prefabs/Gfx/ZParticle", 1, 1);
            }
            else
            {
                SetEyelidState(EyelidState.AllOpen);

                GfxManager.Instance.StopParticleEmission(sleepingParticle);
                sleepingParticle = null;
            }
        }


        /// <summary>
        /// The variant depends on the food held at call time. Picking up or dropping food does not
        /// switch a clip that is already playing.
        /// </summary>
        private string ConvertAnimationKindToName(AnimationKind kind)
        {
            return animationLookupDict[kind][holdingFoodItemsPositions];
        }


        private void PlayAnimation(AnimationKind kind)
        {
            string animationName = animationLookupDict[kind][holdingFoodItemsPositions];
            modelAnimation.CrossFade(animationName, 0.3f);
        }
    } // end of class WaiterView.
} // end of namespace Game.Characters.
