/*
 * Presents a diner customer on screen by listening to the CustomerLogic component on the same
 * object and turning its update, pause, state and mood events into animations, movement, face
 * textures, props, speech bubbles and sounds. Awake fetches the logic and subscribes to it, and
 * Setup then connects the model's AnimationEventListener, so Setup relies on Awake having run. The
 * clip name in animationName is the only one whose animation events are honoured; events from any
 * other clip stop and rewind that clip. On each logic update the view ticks random blink and beak
 * counters, then runs the work for the current state and reports arrivals and finished moves back
 * to the logic. On each state change it starts the clip, prop and sound for the new state.
 */
using System;
using System.Collections.Generic;
using Assets;
using Characters;
using Configs;
using Gfx;
using Sounds;
using UnityEngine;
using Utils;

namespace Game.Characters
{
    public class CustomerView : PenguinCharacterViewBase
    {
        /// <summary>
        /// Right starts at 1, so no member is zero; CurrentModelOrientation picks one to choose
        /// between mirrored waving and eating clips.
        /// </summary>
        public enum ModelOrientation
        {
            Right = 1,
            Left
        };

        /// <summary>
        /// Face texture for each mood of a male customer. UpdateMood indexes this by logic.Mood, so
        /// a mood without an entry would throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<CustomerLogic.CustomerMood, string> moodToFaceTextureIdMale =
            new Dictionary<CustomerLogic.CustomerMood, string>()
            {
                {CustomerLogic.CustomerMood.Best, "Textures/CharacterExtra/Faces.unity3d#Face_MALE.tga"},
                {CustomerLogic.CustomerMood.Average, "Textures/CharacterExtra/Faces.unity3d#Angry_Face_MALE_1.tga"},
                {CustomerLogic.CustomerMood.Worst, "Textures/CharacterExtra/Faces.unity3d#Angry_Face_MALE_3.tga"},
            };

        /// <summary>
        /// Female counterpart of the male face table, with the same three mood keys.
        /// </summary>
        private static readonly Dictionary<CustomerLogic.CustomerMood, string> moodToFaceTextureIdFemale =
            new Dictionary<CustomerLogic.CustomerMood, string>()
            {
                {CustomerLogic.CustomerMood.Best, "Textures/CharacterExtra/Faces.unity3d#Face_FEMALE.tga"},
                {CustomerLogic.CustomerMood.Average, "Textures/CharacterExtra/Faces.unity3d#Angry_Face_FEMALE_1.tga"},
                {CustomerLogic.CustomerMood.Worst, "Textures/CharacterExtra/Faces.unity3d#Angry_Face_FEMALE_3.tga"},
            };

        /// <summary>
        /// Static, so every male customer draws from this one sequence; UpdateMood takes Next each
        /// time a non-Best mood is applied.
        /// </summary>
        private static readonly RandomSequence<string> MaleAngrySoundIds = new RandomSequence<string>(new[]
            {
                "SoundFx/boy_angry_01",
                "SoundFx/boy_angry_02",
                "SoundFx/boy_angry_03"
            });

        private static readonly RandomSequence<string> FemaleAngrySoundIds = new RandomSequence<string>(new[]
            {
                "SoundFx/girl_angry_01",
                "SoundFx/girl_angry_02",
                "SoundFx/girl_angry_03"
            });

        /// <summary>
        /// Played on entering Eating when the food config has the Meal flag; DrinkingSoundIds is
        /// used for every other food.
        /// </summary>
        private static readonly RandomSequence<string> EatingSoundIds = new RandomSequence<string>(new[]
            {
                "SoundFx/eat_01",
                "SoundFx/eat_02",
                "SoundFx/eat_03"
            });

        private static readonly RandomSequence<string> DrinkingSoundIds = new RandomSequence<string>(new[]
            {
                "SoundFx/drink_1",
                "SoundFx/drink_2",
                "SoundFx/drink_3"
            });

        /// <summary>
        /// Source of state, mood, food and target positions. It is fetched from the same GameObject
        /// in Awake, and every handler below reads it.
        /// </summary>
        private CustomerLogic logic;

        /// <summary>
        /// Body collider; IsPressed always checks it, and checks the speech bubble collider only
        /// while the customer waits for food.
        /// </summary>
        private Collider goCollider;
        /// <summary>
        /// Child object that carries the extra press area over the speech bubble, so taps on the
        /// bubble count as taps on the customer.
        /// </summary>
        private GameObject speechBubbleColliderGO;
        private BoxCollider speechBubbleCollider;
        /// <summary>
        /// Brows instance attached to the head while mood is not Best; null otherwise.
        /// </summary>
        private GameObject angryBrows;
        /// <summary>
        /// Menu prop held from ReadingMenu until RemoveMenu returns it to the cache on
        /// WaitingForFor order.
        /// </summary>
        private GameObject menuModel;

        /// <summary>
        /// Update ticks left in customer_standing_idle_1 before a switch to idle 2 or 3.
        /// </summary>
        private int animationStateCount;
        /// <summary>
        /// Last clip requested through PlayAnimation; used to skip repeated requests and to reject
        /// events from other clips.
        /// </summary>
        private string animationName;

        /// <summary>
        /// Set from the current clip's start event; while true, the clip's keyframes drive eyes or
        /// beak and OnUpdated's random toggling is suspended.
        /// </summary>
        private bool animationControlsEyes;
        private bool animationControlsBeak;
        /// <summary>
        /// Flags from the previous accepted start event, kept to detect a change in control.
        /// </summary>
        private bool prevAnimationControlsEyes;
        private bool prevAnimationControlsBeak;

        /// <summary>
        /// Seconds left before the walk clip starts after entering GoingToQueuePlace; zero means no
        /// delay is pending.
        /// </summary>
        private float startWalkingDelay;

        /// <summary>
        /// Per-instance background material of the current order bubble, whose _Progress follows
        /// the mood factor.
        /// </summary>
        private Material speechBubbleBackgroundMaterial;

        protected override void Awake()
        {
            base.Awake();

            // CustomerLogic must be on the same GameObject; its events are the only input that
            // drives this view.
            logic = GetComponent<CustomerLogic>();
            logic.Updated += OnUpdated;
            logic.Paused += OnPaused;
            logic.Unpaused += OnUnpaused;
            logic.StateChanged += OnStateChanged;
            logic.MoodChanged += OnMoodChanged;

            // Setup colliders.
            this.goCollider = collider;

            // The child is placed at the customer's position and parented so it follows the
            // customer; its box is centred 60 units up the local y axis with 30-unit sides, over
            // where the speech bubble sits.
            speechBubbleColliderGO = new GameObject("SpeechBubbleCollider");
            speechBubbleColliderGO.transform.position = transform.position;
            speechBubbleColliderGO.transform.parent = transform;

            speechBubbleCollider = speechBubbleColliderGO.AddComponent<BoxCollider>();
            speechBubbleCollider.center = new Vector3(0.0f, 60.0f, 0.0f);
            speechBubbleCollider.size = new Vector3(30.0f, 30.0f, 30.0f);
        }

        /// <summary>
        /// Disabling the Animation component freezes the model's pose; OnUnpaused enables it again.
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

            // The model child must be named MainModel and carry an AnimationEventListener, whose
            // callbacks are routed to the four handlers below.
            Transform modelTransform = goTransform.Find("MainModel");
            AnimationEventListener animationEventListener = modelTransform.GetComponent<AnimationEventListener>();
            animationEventListener.OnAnimationStarted = OnAnimationStarted;
            animationEventListener.OnAnimationCompleted = OnAnimationCompleted;
            animationEventListener.OnSetBeakState = OnSetBeakState;
            animationEventListener.OnSetEyesState = OnSetEyesState;

            // Start Animation.
            modelAnimation.Play("customer_walk");

            // Randomly shift welcome eyes & beak state.
            eyesUpdateCount = UnityEngine.Random.Range(40, 70);
            // Integer Random.Range excludes its upper bound, so the first blink comes after 40 to
            // 69 updates and the first beak movement after 90 to 119.
            beakUpdateCount = UnityEngine.Random.Range(90, 120);

            // Randomly vary the time the customer spends in "customer_standing_idle_1" animation
            // before changing to another "standing" animation.
            animationStateCount = UnityEngine.Random.Range(150, 300);

            // Setup initial Face texture.
            UpdateMood();
        }

        /// <summary>
        /// Receives the clip name in stringParameter and its ControlFlags in intParameter. A name
        /// other than animationName means the event belongs to a clip no longer requested; that
        /// clip is stopped and rewound, and its flags are ignored.
        /// </summary>
        private void OnAnimationStarted(AnimationEvent animEvent)
        {
            string animName = (string)animEvent.stringParameter;
            if (animationName != animName)
            {
                // This animation event passed as a leftover from a previous animation.  Disable the animation instead.
                modelAnimation.Stop(animName);
                modelAnimation.Rewind(animName);
                return;
            }

            // The cast through byte keeps only the low eight bits of the event's integer before
            // they are read as flags.
            Configs.AnimationConfig.ControlFlags flags = (Configs.AnimationConfig.ControlFlags)(byte)animEvent.intParameter;
            animationControlsEyes = ((flags & Configs.AnimationConfig.ControlFlags.Eyes) != 0);
            animationControlsBeak = ((flags & Configs.AnimationConfig.ControlFlags.Beak) != 0);

            // If we were control eyes before, but no longer, open the eyelids again.
            if (animationControlsEyes != prevAnimationControlsEyes)
            {
                // eyesOpen is reset together with the eyelids so that OnUpdated's toggle starts
                // again from the open state.
                eyesOpen = true;
                SetEyelidState(EyelidState.AllOpen);
            }
            // If we were controlling the beak before, but no longer, close the beak.
            if (animationControlsBeak != prevAnimationControlsBeak)
            {
                // beakOpen is cleared for the same reason, so the next random toggle opens the
                // beak rather than closing it again.
                beakOpen = false;
                SetBeakState(BeakState.Closed);
            }

            // Saved for the comparison in the next accepted start event.
            prevAnimationControlsEyes = animationControlsEyes;
            prevAnimationControlsBeak = animationControlsBeak;
        }

        /// <summary>
        /// Unlike the start handler, this one does not return after stopping a stray clip, so the
        /// idle check below still runs for it.
        /// </summary>
        private void OnAnimationCompleted(AnimationEvent animEvent)
        {
            string animName = (string)animEvent.stringParameter;
            if (animName != animationName)
            {
                // This animation event passed as a leftover from a previous animation.  Disable the animation instead.
                modelAnimation.Stop(animName);
                modelAnimation.Rewind(animName);
            }

            // Idle 2 and 3 are one-off variations; when either completes, idle 1 resumes and
            // OnUpdated counts down to the next variation.
            if (animName == "customer_standing_idle_2" || animName == "customer_standing_idle_3")
            {
                PlayAnimation("customer_standing_idle_1");
            }
        }

        /// <summary>
        /// A request for the clip already recorded is ignored, so a running clip is not restarted.
        /// A new clip is rewound to its start, then faded in over 0.3 seconds while
        /// PlayMode.StopAll fades out all others.
        /// </summary>
        public override void PlayAnimation(string name)
        {
            if (animationName != name)
            {
                animationName = name;
                modelAnimation.Rewind(animationName);
                modelAnimation.CrossFade(animationName, 0.3f, PlayMode.StopAll);
            }
        }

        /// <summary>
        /// Beak keyframes are applied only when the current clip claimed the beak; otherwise random
        /// toggling in OnUpdated owns it.
        /// </summary>
        private void OnSetBeakState(bool open)
        {
            if (animationControlsBeak)
            {
                SetBeakState(open ? BeakState.Open : BeakState.Closed);
            }
        }

        /// <summary>
        /// Eye keyframes follow the same rule, applied only when the current clip claimed the eyes.
        /// </summary>
        private void OnSetEyesState(bool open)
        {
            if (animationControlsEyes)
            {
                SetEyelidState(open ? EyelidState.AllOpen : EyelidState.AllClosed);
            }
        }

        /// <summary>
        /// Runs once per logic update, and all timers here count in updates, not seconds. Random
        /// eye and beak motion comes first, then work for the current state.
        /// </summary>
        private void OnUpdated(object sender, EventArgs args)
        {
            // For the customer model, the eyes and beak will be randomly opened and closed.
            // Only update their state if no animation effecting their state is running.
            if (!animationControlsEyes)
            {
                // Open eyes last 40 to 69 updates and closed eyes 5, which produces a blink: open,
                // counter reaches 0, close for 5 updates, then open again with a new random count.
                if (--eyesUpdateCount <= 0)
                {
                    eyesOpen = !eyesOpen;
                    SetEyelidState(eyesOpen ? EyelidState.AllOpen : EyelidState.AllClosed);
                    eyesUpdateCount = eyesOpen ? UnityEngine.Random.Range(40, 70) : 5;
                }
            }
            if (!animationControlsBeak)
            {
                // The condition is inverted compared with the eyes: a closed beak lasts 90 to 119
                // updates and an open beak 10.
                if (--beakUpdateCount <= 0)
                {
                    beakOpen = !beakOpen;
                    SetBeakState(beakOpen ? BeakState.Open : BeakState.Closed);
                    beakUpdateCount = !beakOpen ? UnityEngine.Random.Range(90, 120) : 10;
                }
            }

            // Update Customer based on State.
            switch (logic.State)
            {
                // The countdown runs only while idle 1 plays, so it pauses during idle 2 or 3 and
                // during any other clip.
                case CustomerLogic.CustomerState.WaitingInQueue:
                case CustomerLogic.CustomerState.WaitingInQueueHead:
                {
                    // If Animation state timer has expired, update to random "standing_idle" animation.
                    if (modelAnimation.IsPlaying("customer_standing_idle_1"))
                    {
                        if (--animationStateCount <= 0)
                        {
                            PlayRandomStandingIdleAnimation();

                            // Randomly vary the time the customer spends in "customer_standing_idle_1" animation
                            // before changing to another "standing" animation.
                            animationStateCount = UnityEngine.Random.Range(150, 300);
                        }
                    }

                    break;
                }
                // All three walking states share path following; UpdateWalking tells the logic
                // which arrival happened.
                case CustomerLogic.CustomerState.GoingToQueuePlace:
                case CustomerLogic.CustomerState.GoingToTable:
                case CustomerLogic.CustomerState.LeavingLocation:
                {
                    UpdateWalking();
                    break;
                }
                // Recolours the order bubble as the mood factor changes.
                case CustomerLogic.CustomerState.WaitingForFood:
                {
                    UpdateSpeechBubbleBackgroundMaterial();
                    break;
                }
                // The sitting clip's normalized time, clamped to 1, is the interpolation factor.
                // Each update slerps from the current position toward the seat, so movement eases
                // in and lands exactly on the target when the factor reaches 1. For example, at
                // 0.5 the customer moves halfway from where it is now.
                case CustomerLogic.CustomerState.TakingSeat:
                {
                    float timeElapsed = Math.Min(1.0f, modelAnimation["customer_sitting_to_reading"].normalizedTime);

                    // Update our world position.
                    Vector3 pos = logic.TargetPosition;
                    goTransform.position = Vector3.Slerp(goTransform.position, pos, timeElapsed);

                    // Update our world orientation.
                    Vector3 dir = (logic.TargetDirection - goTransform.position).normalized;
                    Quaternion rot = Quaternion.LookRotation(dir);
                    goTransform.rotation = Quaternion.Slerp(goTransform.rotation, rot, timeElapsed);

                    UpdateSpeechBubbleTransform();

                    // Wait for target reached.
                    if (timeElapsed == 1.0f)
                    {
                        // Math.Min returns exactly 1.0f once normalized time reaches or passes 1,
                        // so the equality test succeeds when the clip ends.
                        logic.TookSeat();
                    }
                    break;
                }
                // Same clamped interpolation, driven by the customer_standing clip; only position
                // is moved, and LeaveLocation follows once the clip ends.
                case CustomerLogic.CustomerState.LeavingTable:
                {
                    float timeElapsed = Math.Min(1.0f, modelAnimation["customer_standing"].normalizedTime);

                    // Update our world position.
                    Vector3 pos = logic.TargetPosition;
                    goTransform.position = Vector3.Slerp(goTransform.position, pos, timeElapsed);

                    UpdateSpeechBubbleTransform();

                    // Wait for target reached.
                    if (timeElapsed == 1.0f)
                    {
                        logic.LeaveLocation();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Static and shared by every customer, so all walking customers together trigger at most
        /// one step sound per 0.25 to 0.32 seconds.
        /// </summary>
        private static float nextWalkFxPlayedTime = 0.0f;
        private static RandomSequence<string> walkFxSequence = new RandomSequence<string>(new [] 
        {
            "SoundFx/walk_snow_01",
            "SoundFx/walk_snow_02",
            "SoundFx/walk_snow_03",
            "SoundFx/walk_snow_04",
            "SoundFx/walk_snow_05",
            "SoundFx/walk_snow_06"
        });

        /// <summary>
        /// Checks game time against the shared timer, picks a new random gap, and plays the next
        /// snow step clip.
        /// </summary>
        public static void UpdateWalkingSfx()
        {
            // Play a sound effect whenever the customer steps.
            float time = Time.time;
            if (time >= nextWalkFxPlayedTime)
            {
                nextWalkFxPlayedTime = time + UnityEngine.Random.Range(0.25f, 0.32f);
                SoundManager.Instance.PlayFx(walkFxSequence.Next, false);
            }
        }

        /// <summary>
        /// Does nothing until the base path is ready. After that it first waits out
        /// startWalkingDelay, then moves the customer one path point per update.
        /// </summary>
        private void UpdateWalking()
        {
            if (!IsPathReady) return;

            if (startWalkingDelay > 0.0f)
            {
                // The delay counts in seconds through deltaTime. When it runs out, the walk clip
                // starts and the next update begins moving.
                startWalkingDelay -= Time.deltaTime;
                if (startWalkingDelay <= 0.0f)
                {
                    startWalkingDelay = 0.0f;
                    PlayAnimation("customer_walk");
                }

                return;
            }

            // Update our transform.
            var curPathPoint = GetCurPathPoint();

            if (curPathPoint.HasValue)
            {
                goTransform.position = curPathPoint.Value;

                var nextPathPoint = GetNextPathPoint();
                if (nextPathPoint.HasValue)
                {
                    goTransform.LookAt(nextPathPoint.Value);
                }

                UpdateSpeechBubbleTransform();
                UpdateWalkingSfx();
            }

            // A true result is treated as arrival, and the logic is notified according to which
            // walking state the customer is in.
            if (MoveToNextPathPoint())
            {
                switch (logic.State)
                {
                    case CustomerLogic.CustomerState.GoingToQueuePlace:
                        {
                            logic.ArrivedAtQueuePlace();
                            break;
                        }
                    case CustomerLogic.CustomerState.GoingToTable:
                        {
                            logic.ArrivedAtTable();
                            break;
                        }
                    case CustomerLogic.CustomerState.LeavingLocation:
                        {
                            logic.LeftLocation();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Random.value lies in [0, 1], so each variation has an even chance.
        /// </summary>
        private void PlayRandomStandingIdleAnimation()
        {
            float rand = UnityEngine.Random.value;
            if (rand < 0.5f)
            {
                // Half of the time, standing idle 2.
                PlayAnimation("customer_standing_idle_2");
            }
            else
            {
                // Otherwise, standing idle 3.
                PlayAnimation("customer_standing_idle_3");
            }
        }
        
        /// <summary>
        /// Each new logic state starts its clip, prop, bubble, sound or path here; states without a
        /// case change nothing.
        /// </summary>
        private void OnStateChanged(object sender, EventArgs args)
        {
            switch (logic.State)
            {
                case CustomerLogic.CustomerState.GoingToQueuePlace:
                    {
                        RemoveSpeechBubble();

                        // Delay leaving standing position.
                        startWalkingDelay = 0.5f;

                        FindPathToTarget(logic.TargetPosition);
                        break;
                    }
                case CustomerLogic.CustomerState.WaitingInQueue:
                    {
                        // Set standing idle animation.
                        PlayAnimation("customer_standing_idle_1");
                        break;
                    }
                case CustomerLogic.CustomerState.WaitingInQueueHead:
                    {
                        // Set standing idle animation.
                        PlayAnimation("customer_standing_idle_1");
                        break;
                    }
                case CustomerLogic.CustomerState.WaitingInQueueHeadSelected:
                    {
                        // The arrow appears only for the first member of the group.
                        AddSelectedInQueueMark();
                        break;
                    }
                case CustomerLogic.CustomerState.WaitingInQueueHeadBeforeLeaving:
                    {
                        RemoveSelectedInQueueMark();
                        break;
                    }
                case CustomerLogic.CustomerState.GoingToTable:
                    {
                        RemoveSelectedInQueueMark();

                        // Target path to find taken seat.
                        FindPathToTarget(logic.TargetPosition);

                        // Transition to walk animation.
                        PlayAnimation("customer_walk");
                        break;
                    }
                case CustomerLogic.CustomerState.TakingSeat:
                    {
                        // Trigger transition to sitting animation.
                        PlayAnimation("customer_sitting_to_reading");
                        break;
                    }
                case CustomerLogic.CustomerState.ReadingMenu:
                    {
                        // The menu prop is spawned at the seat and removed again on
                        // WaitingForOrder.
                        SoundManager.Instance.PlayFx("SoundFx/penguin_read_menu", false);

                        AddMenu();
                        PlayAnimation("customer_reading_menu");
                        break;
                    }
                case CustomerLogic.CustomerState.WaitingForOrder:
                    {
                        string helloSoundId = this.IsMale ? "SoundFx/hello" : "SoundFx/hello_f2";
                        SoundManager.Instance.PlayFx(helloSoundId, false);

                        RemoveMenu();
                        // The waving clip is mirrored to match which side the seated model faces.
                        PlayAnimation(this.CurrentModelOrientation == ModelOrientation.Right ? "customer_waving_right_long" : "customer_waving_left_long");
                        break;
                    }
                case CustomerLogic.CustomerState.WaitingForFood:
                    {
                        SoundManager.Instance.PlayFx("SoundFx/pop", false);
                        AddOrderSpeechBubble();
                        PlayAnimation("customer_sitting_idle");
                        break;
                    }
                case CustomerLogic.CustomerState.Eating:
                    {
                        SoundManager.Instance.PlayFx("SoundFx/food_give", false);

                        // The Meal flag on the food config chooses between an eating and a
                        // drinking sound.
                        var foodConfig = ConfigFactory.Instance.GetConfig<FoodConfig>(logic.FoodId);
                        if ((foodConfig.Feature & FoodFeature.Meal) == FoodFeature.Meal)
                        {
                            SoundManager.Instance.PlayFx(EatingSoundIds.Next, false);
                        }
                        else
                        {
                            SoundManager.Instance.PlayFx(DrinkingSoundIds.Next, false);
                        }

                        RemoveSpeechBubble();
                        PlayAnimation(this.CurrentModelOrientation == ModelOrientation.Right ? "customer_eating_right" : "customer_eating_left");
                        break;
                    }
                case CustomerLogic.CustomerState.FinishedEating:
                    {
                        PlayAnimation("customer_sitting_idle");
                        break;
                    }
                case CustomerLogic.CustomerState.WaitingBeforeLeaving:
                    {
                        RemoveSpeechBubble();
                        break;
                    }
                case CustomerLogic.CustomerState.LeavingTable:
                    {
                        PlayAnimation("customer_standing");
                        break;
                    }
                case CustomerLogic.CustomerState.LeavingLocation:
                    {
                        FindPathToTarget(logic.TargetPosition);
                        PlayAnimation("customer_walk");
                        break;
                    }
            }
        }

        /// <summary>
        /// eulerAngles.y lies in [0, 360). For example, 90 gives Right, while 270, or exactly 0 or
        /// 180, gives Left.
        /// </summary>
        private ModelOrientation CurrentModelOrientation
        {
            get
            {
                if (goTransform.eulerAngles.y > 0.0f && goTransform.eulerAngles.y < 180.0f)
                {
                    return ModelOrientation.Right;
                }

                return ModelOrientation.Left;
            }
        }

        /// <summary>
        /// The menu is placed at the seat position and turned toward the same point the customer
        /// faces while sitting.
        /// </summary>
        private void AddMenu()
        {
            menuModel = ResourceCache.GetGameObjectInstance("Prefabs/Props/Diner_Menu");
            menuModel.transform.position = logic.TargetPosition;
            menuModel.transform.LookAt(logic.TargetDirection);
        }

        private void RemoveMenu()
        {
            // Returns the instance to the cache and clears the field.
            Assets.ResourceCache.ReleaseGameObjectInstance(menuModel);
            menuModel = null;
        }

        /// <summary>
        /// Only group index 0 shows the selection arrow, and RemoveSelectedInQueueMark checks the
        /// same index before removing it.
        /// </summary>
        private void AddSelectedInQueueMark()
        {
            if (logic.GroupIndex == 0)
            {
                Texture texture = ((Texture)Assets.ResourceCache.GetAsset("Textures/CustomerSelectedArrow"));
                AddSpeechBubble(texture, null, logic.GetSelectedInQueuePosition);
            }
        }

        private void RemoveSelectedInQueueMark()
        {
            if (logic.GroupIndex == 0)
            {
                RemoveSpeechBubble();
            }
        }

        /// <summary>
        /// Reads the order image and its sub-rectangle from the food config of the ordered food.
        /// </summary>
        private void AddOrderSpeechBubble()
        {            
            var foodConfig = ConfigFactory.Instance.GetConfig<FoodConfig>(logic.FoodId);
            Texture texture = AssetManager.Instance.GetTexture(foodConfig.OrderTextureId);
            Rect textureRect = foodConfig.OrderTextureRect;
            
            AddOrderSpeechBubble(texture, textureRect);
        }

        private void OnMoodChanged(object sender, EventArgs args)
        {
            UpdateMood();
        }

        protected override void SetBeakState(BeakState state)
        {
            // Exactly one of the two beak renderers is visible. Every opening spawns a frost
            // breath particle at the head, except while eating.
            beakOpenRenderer.enabled = (state == BeakState.Open);
            beakClosedRenderer.enabled = (state == BeakState.Closed);
            if (state == BeakState.Open && logic.State != CustomerLogic.CustomerState.Eating)
            {
                GfxManager.Instance.CreateFrostBreathParticle(headTransform, FrostBreathFxOffset);
            }
        }

        private bool IsMale
        {
            get
            {
                // Reads the Male flag from the character config attached to the logic.
                return ((logic.Config.Feature & CharacterFeature.Male) == CharacterFeature.Male);
            }
        }
        
        /// <summary>
        /// The rect's x and y become the UV offset and its width and height the UV scale, so it
        /// selects part of the texture in normalized coordinates; a null rect shows the whole
        /// texture. Renderer.material gives a per-instance copy, so setting _Progress affects only
        /// this bubble.
        /// </summary>
        private void AddOrderSpeechBubble(Texture texture, Rect? textureRect = null, CharacterLogic.PositionProvider positionProvider = null)
        {
            GameObject speechBubbleGO = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Props/OrderSpeechBubble");
            
            Transform itemPlane = speechBubbleGO.transform.Find("ItemPlane");
            Material itemMaterial = itemPlane.renderer.material;
            itemMaterial.mainTexture = texture;
            if (textureRect != null)
            {
                Rect rect = textureRect.Value;
                itemMaterial.mainTextureOffset = new Vector2(rect.x, rect.y);
                itemMaterial.mainTextureScale = new Vector2(rect.width, rect.height);
            }
            else
            {
                itemMaterial.mainTextureOffset = Vector2.zero;
                itemMaterial.mainTextureScale = Vector2.one;
            }
            
            Transform backgroundPlane = speechBubbleGO.transform.Find("BackgroundPlane");
            speechBubbleBackgroundMaterial = backgroundPlane.renderer.material;
            speechBubbleBackgroundMaterial.SetFloat("_Progress", 0.0f);
            
            AddSpeechBubble(speechBubbleGO, positionProvider);
        }

        private void UpdateSpeechBubbleBackgroundMaterial()
        {
            // Mathf.Lerp clamps its factor to [0, 1], so progress stays within 0.12 to 0.78. For
            // example, a mood factor of 0.5 gives 0.45. The material comes from
            // AddOrderSpeechBubble, which runs on entering WaitingForFood.
            float progress = Mathf.Lerp(0.12f, 0.78f, logic.MoodFactor);
            speechBubbleBackgroundMaterial.SetFloat("_Progress", progress);
        }

        private void UpdateMood()
        {
            // Picks the face for the current mood from the table for the customer's sex and
            // applies it to the head.
            string textureId = this.IsMale ? moodToFaceTextureIdMale[logic.Mood] : moodToFaceTextureIdFemale[logic.Mood];
            Texture texture = AssetManager.Instance.GetTexture(textureId);
            SetHeadTexture(texture);

            // Also play a random angry sound when the customer gets angry.
            if (logic.Mood != CustomerLogic.CustomerMood.Best)
            {
                // Plays on every mood change to a non-Best mood, such as Average to Worst. It also
                // plays from Setup if the customer starts out in a non-Best mood.
                string soundId = this.IsMale ? MaleAngrySoundIds.Next : FemaleAngrySoundIds.Next;
                SoundManager.Instance.PlayFxSingle(soundId);
            }

            // Update the angry brows.
            if (logic.Mood != CustomerLogic.CustomerMood.Best && angryBrows == null)
            {
                // The brows are created only once on leaving Best and kept through Average and
                // Worst.
                string path = this.IsMale ? "Prefabs/CharacterMale/Extra/Angry_Brows_MALE.unity3d" : "Prefabs/CharacterFemale/Extra/Angry_Brows_FEMALE.unity3d";
                angryBrows = AssetManager.Instance.GetGameObjectInstance(path);
                Transform angryBrowsTransform = angryBrows.transform;
                // Parented to the head and given its position and rotation, so the brows follow
                // head animation.
                angryBrowsTransform.parent = headTransform;
                angryBrowsTransform.position = headTransform.position;
                angryBrowsTransform.rotation = headTransform.rotation;

            }
            else if (logic.Mood == CustomerLogic.CustomerMood.Best && angryBrows != null)
            {
                // Returning to Best releases the brows and clears the field, so a later bad mood
                // creates a fresh instance.
                AssetManager.Instance.ReleaseGameObjectInstance(angryBrows);
                angryBrows = null;
            }
        }

        public bool IsPressed
        {
            get
            {
                if (logic.State == CustomerLogic.CustomerState.WaitingForFood)
                {
                    // While the customer waits for food, the speech bubble collider also counts as
                    // a press on the customer.
                    return InputUtil.IsPressed(goCollider) || InputUtil.IsPressed(speechBubbleCollider);
                }

                return InputUtil.IsPressed(goCollider);
            }
        }

    }
}
