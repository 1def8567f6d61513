/*
 * Shows a "free" popup that offers to watch a rewarded video, using a crystal reward icon on a
 * rotating burst. The control tree follows the same layout as the reward popup. The watch button
 * closes the popup with WatchRewardedVideoResult, and the cancel button closes it with a plain
 * Close. The popup itself grants nothing, so any reward depends on what the caller does with the
 * close result.
 */
using System;
using UnityEngine;

namespace UI
{
    [UILayout("rewarded_video_popup")]
    public class RewardedVideoPopup : UIPopupBase
    {
        /// <summary>
        /// Passed to Close only when the watch button is clicked, so the caller can tell that
        /// choice apart from a cancel.
        /// </summary>
        public static readonly CloseResult WatchRewardedVideoResult = new CloseResult("watchRewardedVideo");

        /// <summary>
        /// The icon texture is assigned after InitializeControl because it is found by the name
        /// "rewardIcon" that the layout gives it.
        /// </summary>
        public RewardedVideoPopup() : base(true)
        {
            InitializeControl();
            this.Find<dfTextureSprite>("rewardIcon").Texture = Assets.ResourceCache.GetAsset("Icons/Extra/reward_crystals") as Texture;
            RotateControl(this.Find("rewardBurstEffect"));
            Open(0f);
        }

        /// <summary>
        /// The same layout is used for every supported classification. Any other value throws
        /// before a control is created.
        /// </summary>
        protected override void InitializeControl()
        {
            switch (Assets.AssetClassificationUtil.Current)
            {
                case Assets.AssetClassification.Phone:
                    __InitializeControl_Universal();
                    break;
                case Assets.AssetClassification.Phone2x:
                    __InitializeControl_Universal();
                    break;
                case Assets.AssetClassification.PhoneWide:
                    __InitializeControl_Universal();
                    break;
                case Assets.AssetClassification.PhoneWide2x:
                    __InitializeControl_Universal();
                    break;
                case Assets.AssetClassification.Pad:
                    __InitializeControl_Universal();
                    break;
                case Assets.AssetClassification.Pad2x:
                    __InitializeControl_Universal();
                    break;
                default:
                    throw new System.Exception("Current AssetClassification is not supported:" + Assets.AssetClassificationUtil.Current);
            }
        }

        /// <summary>
        /// Builds the full-screen panel, the overlay and a 500×400 container centered on the
        /// screen. Each "* 100f/100f" factor leaves its value unchanged. The root panel has the
        /// same name, "rewardPopup", as the one in the reward popup.
        /// </summary>
        void __InitializeControl_Universal()
        {
            var panel = UIManager.Instance.AddControl<dfPanel>();
            var atlas = (Resources.Load("UI/UIAtlas") as UnityEngine.GameObject).GetComponent<dfAtlas>();
            panel.Atlas = atlas;
            panel.AllowSignalEvents = false;
            panel.name = "rewardPopup";
            panel.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100f/100f;
            panel.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100f/100f;
            panel.RelativePosition = new Vector3(0f * 100f/100f, 0f * 100f/100f);

            var sprite = panel.AddControl<dfSlicedSprite>();
            sprite.Atlas = atlas;
            sprite.AllowSignalEvents = false;
            sprite.SpriteName = "background-3";
            sprite.name = "overlay";
            sprite.Width = panel.Width * 100f/100f;
            sprite.Height = panel.Height * 100f/100f;
            sprite.RelativePosition = new Vector3(0f * 100f/100f, 0f * 100f/100f);

            var mainContainer = panel.AddControl<dfPanel>();
            mainContainer.Atlas = atlas;
            mainContainer.AllowSignalEvents = false;
            mainContainer.name = "mainContainer";
            mainContainer.Width = 500f;
            mainContainer.Height = 400f;
            mainContainer.Pivot = dfPivotPoint.MiddleCenter;
            mainContainer.RelativePosition = new Vector3((panel.Width - mainContainer.Width) / 2f, (panel.Height - mainContainer.Height) / 2f);

            var windowBackground = mainContainer.AddControl<UIWindowBackground>();
            windowBackground.Atlas = atlas;
            var font = (Resources.Load("UI/WalibiHolland-38") as UnityEngine.GameObject).GetComponent<dfFontBase>();
            windowBackground.Font = font;
            windowBackground.AllowSignalEvents = false;
            windowBackground.TextColor = new Color32(255, 246, 110, 255);
            windowBackground.TextOutline = true;
            windowBackground.TextOutlineSize = 2;
            windowBackground.TextOutlineColor = new Color32(255, 93, 150, 255);
            windowBackground.BackgroundSprite = "background-1";
            windowBackground.FrameSprite = "window-frame";
            windowBackground.HeaderSprite = "window-header";
            windowBackground.OverlayLeftSprite = "window-overlay-left";
            windowBackground.OverlayRightSprite = "window-overlay-right";
            windowBackground.HeaderPadding = new Rect(60f, 14f, 60f, -6f);
            windowBackground.BackgroundPadding = new Rect(30f, 18f, 30f, 75f);
            windowBackground.OverlayLeftOffset = new Vector3(-7f, -31f);
            windowBackground.OverlayRightOffset = new Vector3(7f, -28f);
            windowBackground.name = "windowBackground";
            // The header text is localized once, at build time.
            windowBackground.HeaderText = Localization.LocalizationManager.Instance.GetString("FREE");
            windowBackground.Anchor = dfAnchorStyle.All;
            windowBackground.Width = mainContainer.Width * 100f/100f;
            windowBackground.Height = mainContainer.Height * 100f/100f;
            windowBackground.RelativePosition = new Vector3(0f * 100f/100f, 0f * 100f/100f);

            var burstEffect = mainContainer.AddControl<dfSprite>();
            burstEffect.IsInteractive = false;
            burstEffect.Atlas = atlas;
            burstEffect.AllowSignalEvents = false;
            burstEffect.name = "rewardBurstEffect";
            burstEffect.SpriteName = "effect-burst";
            // The burst is centered and raised by 30, as the icon is. Its position is computed
            // before the 3.5× scale is applied.
            burstEffect.RelativePosition = new Vector3((mainContainer.Width - burstEffect.Width) / 2f, (mainContainer.Height - burstEffect.Height) / 2f + -30f);
            burstEffect.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);

            var rewardImage = mainContainer.AddControl<dfTextureSprite>();
            rewardImage.AllowSignalEvents = false;
            rewardImage.name = "rewardIcon";
            rewardImage.Width = 256f;
            rewardImage.Height = 256f;
            // The icon sits at x = (500 − 256) / 2 = 122 and y = (400 − 256) / 2 − 30 = 42.
            rewardImage.RelativePosition = new Vector3((mainContainer.Width - rewardImage.Width) / 2f, (mainContainer.Height - rewardImage.Height) / 2f + -30f);

            var watchButton = mainContainer.AddControl<UITextButton>();
            watchButton.Atlas = atlas;
            var font2 = (Resources.Load("UI/WalibiHolland-32") as UnityEngine.GameObject).GetComponent<dfFontBase>();
            watchButton.Font = font2;
            watchButton.AllowSignalEvents = false;
            watchButton.TextColor = new Color32(255, 246, 110, 255);
            watchButton.TextOutline = true;
            watchButton.TextOutlineSize = 2;
            watchButton.TextOutlineColor = new Color32(255, 93, 150, 255);
            watchButton.BackgroundSprite = "button-oval-skin-up";
            watchButton.PressedSprite = "button-oval-skin-down";
            watchButton.Padding = new RectOffset(30, 30, 4, 0);
            watchButton.name = "watchButton";
            watchButton.Text = "Watch Ad";
            watchButton.Anchor = dfAnchorStyle.CenterHorizontal;
            watchButton.Pivot = dfPivotPoint.MiddleCenter;
            // The button is centered horizontally using its own width and sits 8 units above the
            // container's bottom edge.
            watchButton.RelativePosition = new Vector3((mainContainer.Width - watchButton.Width) / 2f, mainContainer.Height - watchButton.Height - 8f);

            var cancelButton = mainContainer.AddControl<UIButton>();
            cancelButton.Atlas = atlas;
            cancelButton.Font = font2;
            cancelButton.AllowSignalEvents = false;
            cancelButton.BackgroundSprite = "button-skin-up-small";
            cancelButton.PressedSprite = "button-skin-down-small";
            cancelButton.IconSprite = "icon-cross-small";
            cancelButton.IconOffset = new Vector2(15f, 14f);
            cancelButton.name = "cancelButton";
            // Subtracting −10 moves the button right. Its x is 500 − width + 10 and its y is −10,
            // so it extends 10 units past the top-right corner of the container.
            cancelButton.RelativePosition = new Vector3(mainContainer.Width - cancelButton.Width - -10f, -10f);

            Root = panel;
        }

        /// <summary>
        /// Clicks are matched on the control names set in the layout, so renaming "watchButton" or
        /// "cancelButton" there requires the same change here. Clicks on any other control are
        /// ignored.
        /// </summary>
        protected override void OnClick(dfControl source)
        {
            switch (source.name)
            {
                case "watchButton":
                    Close(WatchRewardedVideoResult);
                    break;
                case "cancelButton":
                    Close();
                    break;
            }
        }
    }
}
