/*
 * Builds the screen layout for the Yaki character: a full-screen root panel, a character box of
 * stacked body-part sprites from the Yaki atlas, and a hidden speech bubble with a word-wrapped
 * label. The constructor hands a config path to UICharacterView, and InitializeControl routes
 * every supported screen class to the single universal builder. Eyebrows, mouth and arms each come
 * as a pair of sprites with one of the pair hidden at first. The builder finishes by making the
 * root panel Root.
 */
using UnityEngine;

namespace UI
{
	[UILayout("character_view_yaki")]
	public class UIYakiView : UICharacterView
	{
		/// <summary>
		/// Only forwards the character's config path to the base class; InitializeControl does the
		/// layout.
		/// </summary>
		public UIYakiView () : base("Configs/UICharacters/yaki")
		{
			
		}
		
		/// <summary>
		/// All six listed classifications use the same builder, and any other value throws.
		/// </summary>
		protected override void InitializeControl () {
			switch (Assets.AssetClassificationUtil.Current) {
			case Assets.AssetClassification.Phone:
				__InitializeControl_Universal ();
				break;
			case Assets.AssetClassification.Phone2x:
				__InitializeControl_Universal ();
				break;
			case Assets.AssetClassification.PhoneWide:
				__InitializeControl_Universal ();
				break;
			case Assets.AssetClassification.PhoneWide2x:
				__InitializeControl_Universal ();
				break;
			case Assets.AssetClassification.Pad:
				__InitializeControl_Universal ();
				break;
			case Assets.AssetClassification.Pad2x:
				__InitializeControl_Universal ();
				break;
			default:
				throw new System.Exception ("Current AssetClassification is not supported:" + Assets.AssetClassificationUtil.Current); 
			}
		}
		
		/// <summary>
		/// Children are named after their sprites. The atlases and font come from Resources.Load,
		/// so a wrong path fails at GetComponent.
		/// </summary>
		private void __InitializeControl_Universal () {
			// Panel
			dfPanel panel1 = UIManager.Instance.AddControl<dfPanel> ();
			dfAtlas atlas1 = ((GameObject)Resources.Load ("UI/UIAtlas")).GetComponent<dfAtlas> ();
			panel1.Atlas = atlas1;
			panel1.AllowSignalEvents = false;
			panel1.name = "uiCharacter";
			panel1.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100 / 100f;
			panel1.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100 / 100f;
			panel1.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			// UICharacterSprite
			UICharacterSprite sprite1 = panel1.AddControl<UICharacterSprite> ();
			sprite1.IsInteractive = false;
			sprite1.AllowSignalEvents = false;
			sprite1.name = "characterSprite";
			sprite1.Width = 292;
			sprite1.Height = 379;
			// Subtracting -50 lets the box hang 50 px below the panel: with a panel height of 768,
			// y = 768 - 379 + 50 = 439, and the box ends at 818.
			sprite1.RelativePosition = new Vector3 (30f, panel1.Height - sprite1.Height - -50, 0f);
			
			// Sprite
			dfSprite sprite2 = sprite1.AddControl<dfSprite> ();
			sprite2.IsInteractive = false;
			dfAtlas atlas2 = ((GameObject)Resources.Load ("UI/Characters/YakiAtlas")).GetComponent<dfAtlas> ();
			sprite2.Atlas = atlas2;
			sprite2.AllowSignalEvents = false;
			sprite2.name = "BaseBody";
			sprite2.SpriteName = "BaseBody";
			sprite2.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			// Sprite
			dfSprite sprite3 = sprite1.AddControl<dfSprite> ();
			sprite3.IsInteractive = false;
			sprite3.Atlas = atlas2;
			sprite3.AllowSignalEvents = false;
			sprite3.name = "EyebrowsDown";
			sprite3.SpriteName = "EyebrowsDown";
			// EyebrowsDown starts hidden, while EyebrowsUp, a few pixels up and left, starts
			// visible.
			sprite3.IsVisible = false;
			sprite3.RelativePosition = new Vector3 (9f, 33f, 0f);
			
			// Sprite
			dfSprite sprite4 = sprite1.AddControl<dfSprite> ();
			sprite4.IsInteractive = false;
			sprite4.Atlas = atlas2;
			sprite4.AllowSignalEvents = false;
			sprite4.name = "EyebrowsUp";
			sprite4.SpriteName = "EyebrowsUp";
			sprite4.RelativePosition = new Vector3 (6f, 28f, 0f);
			
			// Sprite
			dfSprite sprite5 = sprite1.AddControl<dfSprite> ();
			sprite5.IsInteractive = false;
			sprite5.Atlas = atlas2;
			sprite5.AllowSignalEvents = false;
			sprite5.name = "MouthClosed";
			sprite5.SpriteName = "MouthClosed";
			// MouthClosed and MouthOpen share one position, and only MouthOpen starts visible.
			sprite5.IsVisible = false;
			sprite5.RelativePosition = new Vector3 (96f, 148f, 0f);
			
			// Sprite
			dfSprite sprite6 = sprite1.AddControl<dfSprite> ();
			sprite6.IsInteractive = false;
			sprite6.Atlas = atlas2;
			sprite6.AllowSignalEvents = false;
			sprite6.name = "MouthOpen";
			sprite6.SpriteName = "MouthOpen";
			sprite6.RelativePosition = new Vector3 (96f, 148f, 0f);
			
			// Sprite
			dfSprite sprite7 = sprite1.AddControl<dfSprite> ();
			sprite7.IsInteractive = false;
			sprite7.Atlas = atlas2;
			sprite7.AllowSignalEvents = false;
			sprite7.name = "LeftArmUp";
			sprite7.SpriteName = "LeftArmUp";
			sprite7.RelativePosition = new Vector3 (113f, 233f, 0f);
			
			// Sprite
			dfSprite sprite8 = sprite1.AddControl<dfSprite> ();
			sprite8.IsInteractive = false;
			sprite8.Atlas = atlas2;
			sprite8.AllowSignalEvents = false;
			sprite8.name = "RightArmUp";
			sprite8.SpriteName = "RightArmUp";
			// The negative x reaches 70 px left of the character box. Since the box sits at x =
			// 30, the arm starts 40 px left of the root panel's edge.
			sprite8.RelativePosition = new Vector3 (-70f, 137f, 0f);
			
			// Sprite
			dfSprite sprite9 = sprite1.AddControl<dfSprite> ();
			sprite9.IsInteractive = false;
			sprite9.Atlas = atlas2;
			sprite9.AllowSignalEvents = false;
			sprite9.name = "LeftArmDown";
			sprite9.SpriteName = "LeftArmDown";
			// Both arms-down sprites start hidden, leaving the arms-up pair showing.
			sprite9.IsVisible = false;
			sprite9.RelativePosition = new Vector3 (112f, 242f, 0f);
			
			// Sprite
			dfSprite sprite10 = sprite1.AddControl<dfSprite> ();
			sprite10.IsInteractive = false;
			sprite10.Atlas = atlas2;
			sprite10.AllowSignalEvents = false;
			sprite10.name = "RightArmDown";
			sprite10.SpriteName = "RightArmDown";
			sprite10.IsVisible = false;
			sprite10.RelativePosition = new Vector3 (-38f, 217f, 0f);
			
			// Panel
			dfPanel panel2 = panel1.AddControl<dfPanel> ();
			panel2.IsInteractive = false;
			panel2.Atlas = atlas1;
			panel2.AllowSignalEvents = false;
			panel2.name = "speechBubble";
			panel2.Pivot = dfPivotPoint.MiddleCenter;
			// The bubble starts hidden, and neither it nor its sliced sprite gets a size here.
			panel2.IsVisible = false;
			panel2.RelativePosition = new Vector3 (20f, 0f, 0f);
			
			// SlicedSprite
			dfSlicedSprite slicedSprite1 = panel2.AddControl<dfSlicedSprite> ();
			slicedSprite1.IsInteractive = false;
			slicedSprite1.Atlas = atlas1;
			slicedSprite1.AllowSignalEvents = false;
			slicedSprite1.name = "speechSprite";
			slicedSprite1.SpriteName = "speech-bubble";
			slicedSprite1.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			// Label
			dfLabel label1 = panel2.AddControl<dfLabel> ();
			label1.IsInteractive = false;
			label1.Atlas = atlas1;
			dfFontBase font1 = ((GameObject)Resources.Load ("UI/SpeechBubbleFont")).GetComponent<dfFontBase> ();
			label1.Font = font1;
			label1.AllowSignalEvents = false;
			label1.AutoSize = false;
			
			label1.Color = new Color32 (0, 0, 0, 0);
			label1.DisabledColor = new Color32 (0, 0, 0, 0);
			label1.Outline = false;
			label1.OutlineSize = 2;
			label1.OutlineColor = new Color32 (255, 93, 150, 255);
			label1.name = "speechLabel";
			label1.AutoHeight = true;
			
			label1.WordWrap = true;
			label1.TextAlignment = TextAlignment.Center;
			// The RectOffset order is left, right, top, bottom: 25 px sides, 20 px top and 70 px
			// bottom.
			label1.Padding = new RectOffset (25, 25, 20, 70);
			
			label1.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			
			Root = panel1;
		}
	}
}
