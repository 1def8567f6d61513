/*
 * Runs the world map screen. Setup builds props and clickable places from a config, turns the
 * camera to the current stage's view, animates diner locks and may play a one-time unlock cut
 * scene; Update then sways the camera around its resting point. UI events drive camera navigation,
 * dress-up, calendar day choice and stage start, all through the injected scene controller. The
 * cameraIsMoving flag stops the sway and blocks navigation while a tween or scene change runs, and
 * uiView is disabled over that span. Setup needs the uiView made in Awake, and Dispose releases
 * sound, snow and UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WorldMap.Gfx;
using WorldMap.UI;
using Configs;
using Gfx;
using Achievements;
using Utils;
using Scenes;
using UI;
using Saves;
using Sounds;
using UnityDI;

namespace WorldMap
{
    public class WorldMapView : MonoBehaviour
    {
        IList<ScenePlace> places = new List<ScenePlace>();
        SnowEffect snowEffect;
        /// <summary>
        /// Resting point the sway is added to; it is set from the chosen camera view in Setup and
        /// from the camera after each move.
        /// </summary>
        Vector3 cameraPosition;
        /// <summary>
        /// Phase of the sway in Update; it grows by 0.007 per frame and resets to zero when a
        /// camera move ends.
        /// </summary>
        float cameraUpdateCount;
        /// <summary>
        /// Index into config.CameraViews; it wraps at both ends in MoveCamera.
        /// </summary>
        int cameraViewIndex;
        bool isReady;
        /// <summary>
        /// True while a camera tween or scene change is in progress; it suppresses the sway and
        /// further navigation.
        /// </summary>
        bool cameraIsMoving;
        WorldMapUI uiView;
        SceneConfig config;

        static bool isFirstEnter = true;

        /// <summary>
        /// Filled by the UnityDI container through the Dependency attribute; it is used for the
        /// game and dress-up scene loads.
        /// </summary>
        [Dependency]
        public WorldMapSceneController SceneController { get; set; }

        void Awake()
        {
            uiView = new WorldMapUI();
            uiView.PlayPressed += OnPlayPressed;
            uiView.NavLeftPressed += OnNavLeftPressed;
            uiView.NavRightPressed += OnNavRightPressed;
            uiView.DressUpPressed += OnDressUpPressed;
            uiView.CalendarDaySelected += OnCalendarDaySelected;
            uiView.OtherPressed += OnOtherPressed;
        }

        /// <summary>
        /// Saves the chosen day, disables the UI and freezes the sway before loading, so no further
        /// input or camera motion happens during the load.
        /// </summary>
        void OnCalendarDaySelected(object sender, Events.EventArgs<string> args)
        {
            UserProfile.Current.DayId = args.Value;
            uiView.IsEnabled = false;
            cameraIsMoving = true;
            SceneController.LoadGame();
        }

        public void Setup()
        {
            config = ConfigFactory.Instance.GetConfig<SceneConfig>("Configs/WorldMap/world_map_scene");

            PropUtil.Create(config.Props, default(Vector3), null);
            // Each place config becomes a ScenePlace, and OnOtherPressed later scans these for the
            // pressed one.
            for (int i = 0; i < config.Places.Count; i++)
            {
                var place = new ScenePlace(config.Places[i]);
                places.Add(place);
            }

            // snow
            snowEffect = SnowEffect.CreateForMainCamera();

            // Makes a newly unlocked stage current before the camera view lookup below, so the map
            // opens facing it. Brunos is checked first, so if both stages qualify, only brunos is
            // chosen on this visit.
            if (CanShowStageUnlocked("Configs/GameStages/bruno_days"))
            {
                UserProfile.Current.StageId = "Configs/GameStages/bruno_days";
            }
            else if (CanShowStageUnlocked("Configs/GameStages/yaki_days"))
            {
                UserProfile.Current.StageId = "Configs/GameStages/yaki_days";
            }

            // The lock keeps spinning while the stage is unplayable, or while it is playable but
            // its unlock is not yet marked shown. It is hidden only when the stage is playable and
            // shown, and the marking happens further down, so the lock still spins during the cut
            // scene.
            if (!ProgressUtil.CanPlayStage("Configs/GameStages/bruno_days") || CanShowStageUnlocked("Configs/GameStages/bruno_days"))
            {
                StartLockEffect("diner_lock_brunos");
            }
            else
            {
                HideLock("diner_lock_brunos");
            }

            if (!ProgressUtil.CanPlayStage("Configs/GameStages/yaki_days") || CanShowStageUnlocked("Configs/GameStages/yaki_days"))
            {
                StartLockEffect("diner_lock_yakis");
            }
            else
            {
                HideLock("diner_lock_yakis");
            }

            // Picks the view whose StringParameter equals the saved stage; if none matches,
            // cameraViewIndex keeps its value, which is 0 for a fresh component.
            for (int i = 0; i < config.CameraViews.Count; i++)
            {
                if (config.CameraViews[i].StringParameter == UserProfile.Current.StageId)
                {
                    cameraViewIndex = i;
                    break;
                }
            }

            var cameraView = config.CameraViews[cameraViewIndex];
            cameraPosition = cameraView.Position;
            CameraUtil.SetMainCameraValuesRecursive(cameraView.Position, cameraView.Rotation, cameraView.FieldOfView);

            gameObject.AddComponent<Clouds>();
            gameObject.AddComponent<Birds>();
            gameObject.AddComponent<LightGlow>();
            gameObject.AddComponent<WaterRipples>();

            AchievementManager.Instance.WorldMapEntered();

            // Marks the unlock as shown before playing, so each cut scene plays once, and at most
            // one plays per Setup. Without a cut scene the interstitial is requested now;
            // otherwise it is requested when the cut scene completes.
            if (CanShowStageUnlocked("Configs/GameStages/bruno_days"))
            {
                UserProfile.Current.SetStageUnlockedShown("Configs/GameStages/bruno_days");
                ShowDinerUnlockedCutScene<CutScenes.BrunosDinerUnlocked>();
            }
            else if (CanShowStageUnlocked("Configs/GameStages/yaki_days"))
            {
                UserProfile.Current.SetStageUnlockedShown("Configs/GameStages/yaki_days");
                ShowDinerUnlockedCutScene<CutScenes.YakisDinerUnlocked>();
            }
            else
            {
                uiView.RequestInterstitial();
            }

            // The camera sway in Update starts only from here.
            isReady = true;

            SoundManager.Instance.PlayTrack("SoundTracks/menu_amb");
        }

        void HideLock(string lockModelName)
        {
            // GameObject.Find returns only active objects, so the lock model must still be active
            // when this runs.
            var lockModel = GameObject.Find(lockModelName);
            lockModel.SetActive(false);
        }

        void StartLockEffect(string lockModelName)
        {
            // Spins the PadlockBurst child about its local z axis: a linear turn to 359 degrees
            // over 10 seconds, looped int.MaxValue times so it keeps going.
            var burstObject = GameObject.Find(lockModelName + "/PadlockBurst");

            var plugTo = new Holoville.HOTween.Plugins.PlugQuaternion(
                Quaternion.AngleAxis(359f, Vector3.forward), Holoville.HOTween.EaseType.Linear, false)
                .Beyond360(true);

            var parms = new Holoville.HOTween.TweenParms()
                .Prop("localRotation", plugTo)
                .Loops(int.MaxValue);

            Holoville.HOTween.HOTween.To(burstObject.transform, 10f, parms);
        }

        bool CanShowStageUnlocked(string stageId)
        {
            // True only for a stage that is playable and whose unlock has not been shown; a
            // playable stage that was already shown gives false.
            return !UserProfile.Current.IsStageUnlockedShown(stageId) && ProgressUtil.CanPlayStage(stageId);
        }

        void ShowDinerUnlockedCutScene<T>() where T: CutScenes.DinerUnlockedBase
        {
            // Hides the UI during the cut scene; the Completed handler shows it again and then
            // requests the interstitial.
            uiView.IsVisible = false;

            var cutScene = (CutScenes.DinerUnlockedBase)gameObject.AddComponent<T>();
            cutScene.Setup();
            cutScene.Completed += OnShowDinerUnlockedCutSceneCompleted;
        }

        void OnShowDinerUnlockedCutSceneCompleted(object sender, EventArgs args)
        {
            uiView.IsVisible = true;
            uiView.RequestInterstitial();
        }

        void Update()
        {
            if (isReady && !cameraIsMoving)
            {
                // Yaw in radians. The x/z sway runs along (cos yaw, sin yaw) up to 8 units, while
                // y bobs up to 2 units at 1.8 times the rate. For example, with yaw 0 and phase
                // 1.571, the offset is about (8, 0.61, 0).
                float angle = Camera.main.transform.eulerAngles.y * Mathf.Deg2Rad;
                float x = 8f * Mathf.Cos(angle) * Mathf.Sin(cameraUpdateCount);
                float y = 2f * Mathf.Sin(cameraUpdateCount * 1.8f);
                float z = 8f * Mathf.Sin(angle) * Mathf.Sin(cameraUpdateCount);

                // The phase advances per frame, not per second: a full x/z cycle of 2π takes about
                // 898 frames, roughly 15 seconds at 60 fps.
                cameraUpdateCount += 0.007f;

                Camera.main.transform.position =
                    cameraPosition + new Vector3(x, y, z);
            }
        }

        void OnDressUpPressed(object sender, EventArgs args)
        {
            SceneController.LoadDressUp();
        }

        void OnPlayPressed(object sender, EventArgs args)
        {
            Play(UserProfile.Current.StageId);
        }

        void OnOtherPressed(object sender, EventArgs args)
        {
            // Only the first pressed place with a recognised StringParameter acts; a pressed place
            // with any other value is skipped and the scan continues.
            for (int i = 0; i < places.Count; i++)
            {
                var place = places[i];
                if (place.IsPressed)
                {
                    switch (place.Config.StringParameter)
                    {
                        case "underConstructionSign":
                            uiView.ShowMessagePopup("Penguin City is opening soon. Please follow our Facebook and Twitter pages to get the latest updates!");
                            return;
                        case "Configs/GameStages/penny_days":
                        case "Configs/GameStages/bruno_days":
                        case "Configs/GameStages/yaki_days":
                            Play(places[i].Config.StringParameter);
                            return;
                    }
                }
            }
        }

        void Play(string stageId)
        {
            // Checks run in order: required level, then stars, then character. The first failing
            // check returns, and a level failure for any stage other than the two named here
            // returns without a popup.
            if (!ProgressUtil.IsLevelRequiredForStageCompleted(stageId))
            {
                if (stageId == "Configs/GameStages/bruno_days")
                {
                    uiView.ShowMessagePopup(Localization.LocalizationManager.String("brunos_locked"));
                }
                else if (stageId == "Configs/GameStages/yaki_days")
                {
                    uiView.ShowMessagePopup(Localization.LocalizationManager.String("yakis_locked"));
                }

                return;
            }

            // Any positive result blocks play; the popup shows the user's star total against that
            // value.
            if (ProgressUtil.StarAmountRequiredForStage(stageId) > 0)
            {
                uiView.ShowMessagePopup(string.Format("You have {0} of {1} stars needed to play this diner.", UserProfile.Current.StarAmount, ProgressUtil.StarAmountRequiredForStage(stageId)));
                return;
            }

            // With a character selected, a stage played before opens the calendar to pick a day,
            // while a first visit starts directly at the stage's first day. Without a character,
            // the intro cut scene is added in place of the load, with the sway and UI frozen.
            if (UserProfile.Current.IsCharacterSelected)
            {
                if (UserProfile.Current.IsStagePlayed(stageId))
                {
                    uiView.ShowCalendar();
                }
                else
                {
                    SetStagePlayedAndFirstDayId(stageId);
                    SceneController.LoadGame();
                }
            }
            else
            {
                cameraIsMoving = true;
                uiView.IsEnabled = false;
                SetStagePlayedAndFirstDayId(stageId);

                gameObject.AddComponent<CutScenes.GameStartIntro>();
            }
        }

        void SetStagePlayedAndFirstDayId(string stageId)
        {
            var stageConfig = ConfigFactory.Instance.GetConfig<GameStageConfig>(stageId);
            // Takes DayIds[0], so the stage config needs at least one day.
            UserProfile.Current.DayId = stageConfig.DayIds[0];
            UserProfile.Current.SetIsStagePlayed(stageId);
        }

        void OnNavLeftPressed(object sender, EventArgs args)
        {
            MoveCamera(-1);
        }

        void OnNavRightPressed(object sender, EventArgs args)
        {
            MoveCamera(1);
        }

        /// <summary>
        /// Ignored while a move runs. The index wraps: with 3 views, moving left from 0 gives 2 and
        /// moving right from 2 gives 0.
        /// </summary>
        void MoveCamera(int direction)
        {
            if (!cameraIsMoving)
            {
                cameraIsMoving = true;
                uiView.IsEnabled = false;
                cameraViewIndex += direction;
               
                if (cameraViewIndex < 0)
                {
                    cameraViewIndex = config.CameraViews.Count - 1;
                }
                else if (cameraViewIndex > config.CameraViews.Count - 1)
                {
                    cameraViewIndex = 0;
                }

                var cameraView = config.CameraViews[cameraViewIndex];
                // OnMoveCameraCompleted is passed as the tween's completion callback; it
                // re-enables the UI and the sway once the 1.5-second tween is done.
                GfxManager.Instance.TweenMainCamera(1.5f, cameraView.Position, cameraView.Rotation, cameraView.FieldOfView, OnMoveCameraCompleted, Holoville.HOTween.EaseType.EaseInOutSine);
                SoundManager.Instance.PlayFx("SoundFx/main_menu_navigation", false);
            }
        }

        void OnMoveCameraCompleted()
        {
            // Adopts the camera's final position as the sway centre and restarts the phase at
            // zero, where the offset is zero, so the camera does not jump. The view's
            // StringParameter becomes the current stage that OnPlayPressed uses.
            cameraPosition = Camera.main.transform.position;
            cameraUpdateCount = 0f;
            cameraIsMoving = false;
            uiView.IsEnabled = true;
            string stageId = config.CameraViews[cameraViewIndex].StringParameter;
            UserProfile.Current.StageId = stageId;
        }

        public global::UI.UIView UIView { get { return this.uiView; } }

        /// <summary>
        /// snowEffect is created only in Setup, so this expects Setup to have run.
        /// </summary>
        public void Dispose()
        {
            SoundManager.Instance.StopTrack();
            snowEffect.Dispose();
            uiView.Dispose();
        }
    }
}
