/*
 * Drives the character-choice overlay of the game-start cut scene: a press on either penguin view
 * highlights it with a bobbing arrow and a labelled select button, and pressing that button
 * confirms the choice. Each highlight sets IsMaleSelected and raises CharacterHighlighted. The
 * first highlight also reveals the select button, slides it in and sets isSelecting, and only
 * after that does a select-button click raise CharacterSelected and disable the overlay. The
 * arrow's looping tween is killed before each restart and on Dispose.
 */
using System;
using Characters;
using UI;
using UnityEngine;
using Assets;
using Holoville.HOTween;
using Localization;


namespace WorldMap.CutScenes
{
    [UILayout("game_start_cut_scene_ui")]
    public class GameStartUI : UIViewFx
    {
        public event EventHandler CharacterHighlighted;
        public event EventHandler CharacterSelected;

        private PenguinCharacterView maleCharacterView;
        private PenguinCharacterView femaleCharacterView;
        /// <summary>
        /// False until the first highlight; it gates both the one-time reveal of the select button
        /// and the acceptance of its clicks.
        /// </summary>
        private bool isSelecting;
        private dfControl arrowSprite;
        private UITextButton selectButton;

        public GameStartUI(PenguinCharacterView maleCharacterView, PenguinCharacterView femaleCharacterView) 
        {
            this.maleCharacterView = maleCharacterView;
            this.femaleCharacterView = femaleCharacterView;

            InitializeControl();

            // Cached after InitializeControl because HighlightCharacter uses both controls on
            // every highlight.
            arrowSprite = Find("arrowSprite");
            selectButton = Find<UITextButton>("selectButton");
        }

        protected override void InitializeControl()
        {
            switch (AssetClassificationUtil.Current) {
            case AssetClassification.Phone:
                __InitializeControl_Universal();
                break;
            case AssetClassification.Phone2x:
                __InitializeControl_Universal();
                break;
            case AssetClassification.PhoneWide:
                __InitializeControl_Universal();
                break;
            case AssetClassification.PhoneWide2x:
                __InitializeControl_Universal();
                break;
            case AssetClassification.Pad:
                __InitializeControl_Universal();
                break;
            case AssetClassification.Pad2x:
                __InitializeControl_Universal();
                break;
            default:
                throw new Exception("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
            }
        }

        /// <summary>
        /// Both controls start hidden until HighlightCharacter shows them; Root is assigned last,
        /// once both children exist.
        /// </summary>
        void __InitializeControl_Universal()
        {
            dfPanel gameStartCutScene = UIManager.Instance.AddControl<dfPanel>();
            dfAtlas dfAtlas_2 = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
            gameStartCutScene.Atlas = dfAtlas_2;
            gameStartCutScene.AllowSignalEvents = false;
            gameStartCutScene.name = "gameStartCutScene";
            gameStartCutScene.Width = AssetClassificationUtil.ClassifiedScreenWidth * 100 / 100;
            gameStartCutScene.Height = AssetClassificationUtil.ClassifiedScreenHeight * 100 / 100;
            gameStartCutScene.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            UITextButton selectButton_3 = gameStartCutScene.AddControl<UITextButton>();
            selectButton_3.Atlas = dfAtlas_2;
            dfFontBase WalibiHolland_32_3 = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
            selectButton_3.Font = WalibiHolland_32_3;
            selectButton_3.AllowSignalEvents = false;
            selectButton_3.TextColor = new Color32(255, 246, 110, 255);
            selectButton_3.TextOutline = true;
            selectButton_3.TextOutlineSize = 2;
            selectButton_3.TextOutlineColor = new Color32(255, 93, 150, 255);
            selectButton_3.BackgroundSprite = "button-oval-skin-up";
            selectButton_3.PressedSprite = "button-oval-skin-down";
            selectButton_3.Padding = new RectOffset(
                30, 
                30, 
                4, 
                0);
            selectButton_3.name = "selectButton";
            selectButton_3.IsVisible = false;
            // Only y is final here, 50 px above the bottom; HighlightCharacter sets x to centre
            // the button between the two characters.
            selectButton_3.RelativePosition = new Vector3(
                0, 
                gameStartCutScene.Height - selectButton_3.Height - 50, 
                0);

            dfTextureSprite arrowSprite_3 = gameStartCutScene.AddControl<dfTextureSprite>();
            arrowSprite_3.AllowSignalEvents = false;
            arrowSprite_3.name = "arrowSprite";
            arrowSprite_3.Texture = ResourceCache.GetAsset("Textures/CustomerSelectedArrow") as Texture;
            arrowSprite_3.IsVisible = false;
            arrowSprite_3.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            Root = gameStartCutScene;
        }

        protected override void OnClick(dfControl source)
        {
            // The select button is checked first so a confirm click is not read as a character
            // press; before any highlight isSelecting is false, so this branch is skipped.
            if (isSelecting && source.name == "selectButton") {

                CharacterSelected(this, EventArgs.Empty);
                IsEnabled = false;

            } else if (maleCharacterView.IsPressed) {

                // Character presses are read from the views' IsPressed state, not from source, so
                // the male view wins if both report pressed.
                HighlightCharacter(isMale: true);

            } else if (femaleCharacterView.IsPressed) {

                HighlightCharacter(isMale: false);
            }
        }

        private void HighlightCharacter(bool isMale)
        {
            this.IsMaleSelected = isMale;

            arrowSprite.IsVisible = true;

            // Aims 35 world units above the chosen character, converts that point to GUI space,
            // then shifts left by half the arrow's width and up by its full height so its bottom
            // centre rests on that point.
            var arrowPos = (isMale ? maleCharacterView.transform.position : femaleCharacterView.transform.position) + new Vector3(0, 35, 0);
            arrowSprite.RelativePosition = UIManager.WorldPointToGUI(arrowPos) + new Vector3(-arrowSprite.Width / 2, -arrowSprite.Height, 0);

            // The yoyo loop bobs the arrow between its placed position and a point above it by its
            // height times ScaleBumpInDuration.
            var to = arrowSprite.RelativePosition + new Vector3(0, -arrowSprite.Height * ScaleBumpInDuration, 0);
            var parms = new TweenParms().Prop("RelativePosition", to).Ease(EaseType.EaseInOutSine).Loops(int.MaxValue, LoopType.Yoyo);
            // Killing first keeps a switch between characters from stacking two tweens on the
            // arrow.
            HOTween.Kill(arrowSprite);
            HOTween.To(arrowSprite, 0.6f, parms);

            var text = isMale ? LocalizationManager.String("PICK_BOY") : LocalizationManager.String("PICK_GIRL");
            selectButton.Text = text;

            var center = UIManager.WorldPointToGUI((maleCharacterView.transform.position + femaleCharacterView.transform.position) / 2);
            // Centres the button on the midpoint of the two characters in GUI space and keeps its
            // y and z.
            selectButton.RelativePosition = new Vector3(center.x - (selectButton.Width / 2), selectButton.RelativePosition.y, selectButton.RelativePosition.z);

            // Only the first highlight reveals and slides in the button; later switches just
            // update the arrow, the text and the position.
            if (!isSelecting) {
                selectButton.IsVisible = true;
                MoveControlOnScreen(Find("selectButton"), MoveDirection.Up);
                isSelecting = true;
            }

            CharacterHighlighted(this, EventArgs.Empty);
        }


        public bool IsMaleSelected { get; private set; }

        public override void Dispose()
        {
            // Stops the looping arrow tween before the base disposal.
            HOTween.Kill(arrowSprite);
            
            base.Dispose();
        }
    }
}
