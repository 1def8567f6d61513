/*
 * Runs the first-launch intro on the world map, where the player picks a male or female penguin.
 * Control moves by callbacks. The map UI fades out and a Penny view is created; once added, it
 * speaks and starts a camera zoom. The zoom's end spawns both penguins with particle rays, and
 * once both have grown in, a GameStartUI reports highlight and selection. Selecting saves the
 * choice, queues closing lines and removes the Penny view, and that removal loads the game scene.
 * The Penny view's speech queue is shared across these steps, so later lines play after earlier
 * ones.
 */
using App;
using Characters;
using Configs;
using Gfx;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Localization;
using Sounds;
using UI;
using UnityEngine;
using Utils;

namespace WorldMap.CutScenes
{
    public class GameStartIntro : MonoBehaviour
    {
        private GameObject maleCharacter;
        private GameObject femaleCharacter;
        private ParticleSystem maleParticle;
        private ParticleSystem femaleParticle;
        private UICharacterView pennyCharacter;
        private GameStartUI uiView;

        private void Start()
        {
            var parms = new TweenParms()
                .Prop("Opacity", 0f)
                .OnComplete(OnMapUIRemoved);

            // Fades the map UI root to zero opacity over 0.5 s. The UI is hidden only in the
            // completion callback, so the fade stays visible.
            HOTween.To(GetComponent<WorldMapView>().UIView.Root, 0.5f, parms);
        }

        private void OnMapUIRemoved()
        {
            GetComponent<WorldMapView>().UIView.Root.IsVisible = false;
            // The intro continues only when this view raises Added.
            pennyCharacter = new UIPennyView();
            pennyCharacter.Added += OnPennyCharacterAdded;
            pennyCharacter.Removed += OnPennyCharacterRemoved;
        }

        private void OnPennyCharacterAdded(object sender, System.EventArgs args)
        {
            pennyCharacter
                .EnqueueSpeech(
                    "Hi there! I'm Penny - Welcome to Penguin Diner!",
                    new[] {"talk_short_hands_down_look_straight", "idle"}
                )
                .EnqueueSpeech(
                    "Hmmm... I can't quite tell from here whether you're a boy or girl.",
                    new[] {"talk_short_hands_down_look_straight", "idle"}
                )
                .EnqueueSpeech(
                    "But you can help me by picking what kind of Penguin you'd like to be.",
                    new[] {"talk_short_left_hand_up_look_right", "idle"}
                )
                .EnqueueCallback(ZoomCameraToPenguins)
                .EnqueueAnimation("idle", 0);
        }

        private void ZoomCameraToPenguins()
        {
            var config = ConfigFactory.Instance.GetConfig<SceneCameraViewConfig>(
                "Configs/WorldMap/player_select_camera_view");

            // The 1.5 s tween to the configured camera pose ends in OnCameraZoomedIn.
            GfxManager.Instance.TweenMainCamera(
                1.5f,
                config.Position,
                config.Rotation,
                config.FieldOfView,
                OnCameraZoomedIn,
                EaseType.EaseInOutSine);

            SoundManager.Instance.PlayFx("SoundFx/zooming_into_dinner", false);
        }

        private void OnCameraZoomedIn()
        {
            CameraUtil.SetMainCameraValuesRecursive(
                Camera.main.transform.position,
                Camera.main.transform.rotation,
                Camera.main.fieldOfView);

            maleCharacter = CreateCharacter("Configs/Characters/player_selection_male");
            femaleCharacter = CreateCharacter("Configs/Characters/player_selection_female");

            // Both penguins start at zero scale and grow with EaseOutBack, which overshoots
            // slightly before settling at one.
            Transform transform = maleCharacter.transform;
            transform.position = new Vector3(-373.0f, 1.5f, -300.0f);
            transform.rotation = Quaternion.Euler(0.0f, 27.0f, 0.0f);
            transform.localScale = Vector3.zero;

            var parms = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack);
            HOTween.To(transform, 0.5f, parms);

            transform = femaleCharacter.transform;
            transform.position = new Vector3(-338.0f, 1.5f, -300.0f);
            transform.rotation = Quaternion.Euler(0.0f, -21.0f, 0.0f);
            transform.localScale = Vector3.zero;

            // The female's 0.5 s delay plus its 0.5 s duration make this tween end at 1.0 s, after
            // both penguins are fully grown. The selection UI appears only then.
            parms = new TweenParms()
                .Prop("localScale", Vector3.one)
                .Ease(EaseType.EaseOutBack)
                .Delay(0.5f)
                .OnComplete(OnCharactersAppeared);
            HOTween.To(transform, 0.5f, parms);

            maleParticle = CreateParticle(maleCharacter.transform.position);

            // Uses the same 0.5 s delay as the female's scale tween, so her ray appears as she
            // starts to grow. It also ensures femaleParticle exists before OnCharactersAppeared
            // creates the UI that calls OnCharacterHighlighted.
            DelayedInvocation.Invoke(CreateFemaleRayGlow, 0.5f);

            SoundManager.Instance.PlayFx("SoundFx/teleport_penguins", false);
        }

        private void OnPennyCharacterRemoved(object sender, System.EventArgs args)
        {
            pennyCharacter.Added -= OnPennyCharacterAdded;
            pennyCharacter.Removed -= OnPennyCharacterRemoved;
            pennyCharacter.Dispose();
            pennyCharacter = null;

            // The removal is queued as the last step of SelectCharacter, so the game scene loads
            // only after the final line.
            gameObject.GetComponent<WorldMapSceneController>().LoadGame();
        }

        private ParticleSystem CreateParticle(Vector3 position)
        {
            // This one-off star burst keeps no reference. Only the ray particle is returned, for
            // later recoloring and stopping.
            GfxManager.Instance.CreateParticle(
                position,
                "Prefabs/Gfx/StarBurstParticleSmall",
                AppQualityOptions.LargeStarBurstParticleCount,
                0f);

            ParticleSystem particle = GfxManager.Instance.CreateParticle(
                position,
                "Prefabs/Gfx/SelectCharacterParticle",
                0,
                15f);

            particle.transform.localEulerAngles = new Vector3(90, 0, 0);

            return particle;
        }

        private void CreateFemaleRayGlow()
        {
            femaleParticle = CreateParticle(femaleCharacter.transform.position);
            SoundManager.Instance.PlayFx("SoundFx/teleport_penguins", false);
        }

        private void OnCharactersAppeared()
        {
            uiView = new GameStartUI(
                maleCharacter.GetComponent<PenguinCharacterView>(),
                femaleCharacter.GetComponent<PenguinCharacterView>());

            uiView.CharacterSelected += OnCharacterSelected;
            uiView.CharacterHighlighted += OnCharacterHighlighted;
        }

        private void OnCharacterSelected(object sender, System.EventArgs args)
        {
            // Fades the selection UI out; it is disposed only in OnDestroy.
            var parms = new TweenParms().Prop("Opacity", 0f);
            HOTween.To(uiView.Root, 0.5f, parms);

            SelectCharacter(uiView.IsMaleSelected);
        }

        private void OnCharacterHighlighted(object sender, System.EventArgs args)
        {
            // Here IsMaleSelected reflects the highlighted choice, not yet a confirmed one.
            bool isMaleHighlighted = uiView.IsMaleSelected;

            // The highlighted ray grows to size 5 and turns opaque blue for the male or faint red
            // for the female. The other ray goes back to faint white at size 2. For example,
            // highlighting the female gives the male white alpha 55 at size 2 and the female red
            // alpha 55 at size 5.
            maleParticle.startColor = isMaleHighlighted ? new Color32(30, 125, 255, 255) : new Color32(255, 255, 255, 55);
            maleParticle.startSize = isMaleHighlighted ? 5 : 2;

            femaleParticle.startColor = !isMaleHighlighted ? new Color32(255, 0, 0, 55) : new Color32(255, 255, 255, 55);
            femaleParticle.startSize = !isMaleHighlighted ? 5 : 2;
        }

        private GameObject CreateCharacter(string characterConfigId)
        {
            CharacterConfig config = ConfigFactory.Instance.GetConfig<CharacterConfig>(characterConfigId);

            var characterGameObject = new GameObject("Character");
            var character = characterGameObject.AddComponent<PenguinCharacterView>();
            PenguinCharacterSetup.Setup(config, character, true);

            return characterGameObject;
        }

        private void SelectCharacter(bool isMale)
        {
            // The choice is saved to the current profile and reported to stats before any visuals
            // change.
            Saves.UserProfile.Current.SelectCharacter(isMale);

            StatUtil.UserCharacterSelected(isMale);

            ParticleSystem selectedParticle;
            ParticleSystem unselectedParticle;

            if (isMale)
            {
                selectedParticle = maleParticle;
                unselectedParticle = femaleParticle;

                RemoveCharacter(femaleCharacter);

                // Queued behind any lines still playing, so it follows the intro speech.
                pennyCharacter.EnqueueSpeech(
                    "A Boy Penguin! - very cool!",
                    new[] { "talk_short_left_hand_up_look_right", "idle" });

            }
            else
            {
                selectedParticle = femaleParticle;
                unselectedParticle = maleParticle;
                RemoveCharacter(maleCharacter);

                pennyCharacter.EnqueueSpeech(
                    "A Girl penguin! - that's lovely!",
                    new[] { "talk_short_left_hand_up_look_right", "idle" });
            }

            // The chosen penguin's ray returns to the neutral faint white look, while the other
            // ray stops emitting.
            selectedParticle.startSize = 2;
            selectedParticle.startColor = new Color32(255, 255, 255, 55);

            GfxManager.Instance.StopParticleEmission(unselectedParticle);

            pennyCharacter.EnqueueSpeech(
                    "Well, I'd really like to tell you all about how we got here - but that is a story for another day!",
                    new[] { "talk_short_hands_down_look_straight", "idle" }
                )
                .EnqueueSpeech(
                    "And, we'll have so much fun working together - let's go!",
                    new[] { "talk_short_hands_down_look_straight", "idle" }
                )
                .EnqueueCallback(pennyCharacter.Remove);
        }

        private void RemoveCharacter(GameObject character)
        {
            var parms = new TweenParms()
                .Prop("localScale", Vector3.zero)
                .Ease(EaseType.EaseInBack);
            // EaseInBack pulls slightly outward before shrinking to zero. The object is only
            // scaled, not destroyed.
            HOTween.To(character.transform, 0.5f, parms);
        }

        private void OnDestroy()
        {
            // uiView is set only after both penguins appear, so it is still null if this object is
            // destroyed earlier.
            if (uiView != null)
            {
                uiView.CharacterSelected -= OnCharacterSelected;
                uiView.CharacterHighlighted -= OnCharacterHighlighted;
                uiView.Dispose();
                uiView = null;
            }
        }
    }
}
