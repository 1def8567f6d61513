/*
 * Shows a full-screen help popup that pages through four pairs of localized text and image. A Next
 * button advances the page and wraps from the last page back to the first. The constructor builds
 * the layout, shows page 0 and then opens the popup; OnClick routes the close and next buttons by
 * control name. OpenPage loads each page's texture through ResourceCache and passes the texture it
 * replaces to ResourceCache.UnloadAsset.
 */
using System;
using UnityEngine;
using UI;
using Localization;
using Assets;


namespace UI
{
    [UILayout("help_popup")]
    public class HelpPopup : UIPopupBase
    {
        /// <summary>
        /// Highest zero-based page index, not a page count: with four entries in each array, valid
        /// indices run 0 to 3, and both arrays must keep at least MaxPageNum + 1 entries.
        /// </summary>
        private const int MaxPageNum = 3;

        /// <summary>
        /// Indexed by page number in step with PageTextIds; index i of each array belongs to the
        /// same page.
        /// </summary>
        private static readonly string[] PageImageResources = new [] {
            "Textures/HelpPage_01",
            "Textures/HelpPage_02",
            "Textures/HelpPage_03",
            "Textures/HelpPage_04"
        };

        private static readonly string[] PageTextIds = new [] {
            "help_page_01",
            "help_page_02",
            "help_page_03",
            "help_page_04"
        };

        /// <summary>
        /// Zero-based index of the page on screen; it starts at 0, so the constructor opens the
        /// first page.
        /// </summary>
        private int currentPageNum;

        public HelpPopup() : base(true)
        {
            InitializeControl();

            // Runs after InitializeControl because OpenPage finds the label and image sprite by
            // name in the built layout.
            OpenPage(pageNum: currentPageNum);
            Open();
        }

        #region View
        
        protected override void InitializeControl()
        {
            // All six listed classifications share one layout; any other value throws.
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
        /// Builds the tree parent-first and assigns Root at the end; each child's position is
        /// computed from sizes already set on its parent.
        /// </summary>
        void __InitializeControl_Universal()
        {
            dfPanel helpPopup_2 = UIManager.Instance.AddControl<dfPanel>();
            dfAtlas dfAtlas_18 = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
            helpPopup_2.Atlas = dfAtlas_18;
            helpPopup_2.AllowSignalEvents = false;
            helpPopup_2.name = "helpPopup";
            helpPopup_2.Width = AssetClassificationUtil.ClassifiedScreenWidth * 100 / 100;
            helpPopup_2.Height = AssetClassificationUtil.ClassifiedScreenHeight * 100 / 100;
            helpPopup_2.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            dfSlicedSprite overlay_3 = helpPopup_2.AddControl<dfSlicedSprite>();
            overlay_3.Atlas = dfAtlas_18;
            overlay_3.AllowSignalEvents = false;
            overlay_3.SpriteName = "background-3";
            overlay_3.name = "overlay";
            overlay_3.Width = helpPopup_2.Width * 100 / 100;
            overlay_3.Height = helpPopup_2.Height * 100 / 100;
            overlay_3.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            dfPanel mainContainer_3 = helpPopup_2.AddControl<dfPanel>();
            mainContainer_3.Atlas = dfAtlas_18;
            mainContainer_3.AllowSignalEvents = false;
            mainContainer_3.name = "mainContainer";
            mainContainer_3.Width = 720;
            mainContainer_3.Height = 580;
            mainContainer_3.Pivot = dfPivotPoint.MiddleCenter;
            // Centres the 720 x 580 window and lowers it by 30 px.
            mainContainer_3.RelativePosition = new Vector3(
                ((helpPopup_2.Width - mainContainer_3.Width) / 2), 
                ((helpPopup_2.Height - mainContainer_3.Height) / 2) + 30, 
                0);

            UIWindowBackground windowBackground_3 = mainContainer_3.AddControl<UIWindowBackground>();
            windowBackground_3.Atlas = dfAtlas_18;
            dfFontBase WalibiHolland_38_3 = (Resources.Load("UI/WalibiHolland-38") as GameObject).GetComponent<dfFontBase>();
            windowBackground_3.Font = WalibiHolland_38_3;
            windowBackground_3.AllowSignalEvents = false;
            windowBackground_3.TextColor = new Color32(255,246,110,255);
            windowBackground_3.TextOutline = true;
            windowBackground_3.TextOutlineSize = 2;
            windowBackground_3.TextOutlineColor = new Color32(255,93,150,255);
            windowBackground_3.BackgroundSprite = "background-1";
            windowBackground_3.FrameSprite = "window-frame";
            windowBackground_3.HeaderSprite = "window-header";
            windowBackground_3.OverlayLeftSprite = "window-overlay-left";
            windowBackground_3.OverlayRightSprite = "window-overlay-right";
            windowBackground_3.HeaderPadding = new Rect(60, 14, 60, -6);
            windowBackground_3.BackgroundPadding = new Rect(30, 18, 30, 75);
            windowBackground_3.OverlayLeftOffset = new Vector3(-7, -31);
            windowBackground_3.OverlayRightOffset = new Vector3(7, -28);
            windowBackground_3.name = "windowBackground";
            windowBackground_3.HeaderText = LocalizationManager.Instance.GetString("HOW_TO_PLAY");
            windowBackground_3.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
            windowBackground_3.Anchor = dfAnchorStyle.All;
            windowBackground_3.Width = mainContainer_3.Width * 100 / 100;
            windowBackground_3.Height = mainContainer_3.Height * 100 / 100;
            windowBackground_3.RelativePosition = new Vector3(
                0, 
                0, 
                0);

            // Created with no texture, so the first OpenPage finds no previous texture to unload.
            dfTextureSprite pageImage_3 = mainContainer_3.AddControl<dfTextureSprite>();
            pageImage_3.AllowSignalEvents = false;
            pageImage_3.name = "pageImage";
            pageImage_3.Width = 612;
            pageImage_3.Height = 410;
            // Centred horizontally ((720 - 612) / 2 = 54) and vertically with a 10 px drop ((580 -
            // 410) / 2 + 10 = 95).
            pageImage_3.RelativePosition = new Vector3(
                (mainContainer_3.Width - pageImage_3.Width) / 2, 
                ((mainContainer_3.Height - pageImage_3.Height) / 2) + 10,
                0);

            dfLabel pageText_3 = mainContainer_3.AddControl<dfLabel>();
            pageText_3.IsInteractive = false;
            pageText_3.Atlas = dfAtlas_18;
            dfFontBase WalibiHolland_32_6 = (Resources.Load("UI/WalibiHolland-32") as GameObject).GetComponent<dfFontBase>();
            pageText_3.Font = WalibiHolland_32_6;
            pageText_3.AllowSignalEvents = false;
            pageText_3.AutoSize = false;
            pageText_3.Color = new Color32(255,255,255,255);
            pageText_3.DisabledColor = new Color32(255,255,255,255);
            pageText_3.Outline = false;
            pageText_3.OutlineSize = 2;
            pageText_3.OutlineColor = new Color32(255,93,150,255);
            pageText_3.name = "pageText";
            pageText_3.Width = 610;
            pageText_3.WordWrap = true;
            // Wrapped at 610 px with AutoHeight, so long localized text grows downward from y =
            // 35.
            pageText_3.AutoHeight = true;
            pageText_3.TextAlignment = TextAlignment.Center;
            pageText_3.RelativePosition = new Vector3(
                (mainContainer_3.Width - pageText_3.Width) / 2, 
                35, 
                0);

            UIButton closeButton_3 = mainContainer_3.AddControl<UIButton>();
            closeButton_3.Atlas = dfAtlas_18;
            closeButton_3.Font = WalibiHolland_32_6;
            closeButton_3.AllowSignalEvents = false;
            closeButton_3.BackgroundSprite = "button-skin-up-small";
            closeButton_3.PressedSprite = "button-skin-down-small";
            closeButton_3.IconSprite = "icon-cross-small";
            closeButton_3.IconOffset = new Vector2(15, 14);
            closeButton_3.name = "closeButton";
            // Overhangs the window's right edge by 6 px and its top edge by 12 px.
            closeButton_3.RelativePosition = new Vector3(
                (mainContainer_3.Width - closeButton_3.Width) - -6, 
                -12, 
                0);

            UITextButton nextButton_3 = mainContainer_3.AddControl<UITextButton>();
            nextButton_3.Atlas = dfAtlas_18;
            nextButton_3.Font = WalibiHolland_32_6;
            nextButton_3.AllowSignalEvents = false;
            nextButton_3.TextColor = new Color32(255, 246, 110, 255);
            nextButton_3.TextOutline = true;
            nextButton_3.TextOutlineSize = 2;
            nextButton_3.TextOutlineColor = new Color32(255, 93, 150, 255);
            nextButton_3.BackgroundSprite = "button-oval-skin-up";
            nextButton_3.PressedSprite = "button-oval-skin-down";
            nextButton_3.Padding = new RectOffset(
                30, 
                30, 
                4, 
                0);
            nextButton_3.name = "nextButton";
            nextButton_3.Text = LocalizationManager.Instance.GetString("NEXT");
            // The horizontal-centre anchor keeps the button centred if the window's size changes;
            // the initial x below centres it by hand.
            nextButton_3.Anchor = dfAnchorStyle.CenterHorizontal;
            nextButton_3.RelativePosition = new Vector3(
                (mainContainer_3.Width - nextButton_3.Width) / 2, 
                mainContainer_3.Height - nextButton_3.Height - 8, 
                0);

            Root = helpPopup_2;
        }
        #endregion

        protected override void OnClick(dfControl source)
        {
            // Controls are matched by the names given in the layout; any other name is ignored.
            if (source.name == "closeButton") {
                Close();
            } else if (source.name == "nextButton") {
                OpenNextPage();
            }
        }

        void OpenNextPage()
        {
            // Steps forward and wraps from the last index to 0: with MaxPageNum at 3 the order is
            // 0, 1, 2, 3, 0, and so on.
            if (currentPageNum < MaxPageNum) {
                currentPageNum++;
            } else {
                currentPageNum = 0;
            }

            OpenPage(pageNum: currentPageNum);
        }

        void OpenPage(int pageNum)
        {
            // pageNum indexes both arrays directly with no range check, so it must lie in
            // 0..MaxPageNum.
            Find<dfLabel>("pageText").Text = LocalizationManager.String(PageTextIds[pageNum]);
            var pageImage = Find<dfTextureSprite>("pageImage");
            // The previous texture is read before the new one is assigned, so it is released only
            // after the swap and never while still shown.
            var prevTexture = pageImage.Texture;
            pageImage.Texture = ResourceCache.GetAsset(PageImageResources[pageNum]) as Texture;

            // Null on the first call, since the layout sets no texture; after that, each page
            // change unloads the texture of the page being left.
            if (prevTexture != null) {
                ResourceCache.UnloadAsset(prevTexture);
            }
        }
    }
}
