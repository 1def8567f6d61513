/*
 * Builds the screen layout for the Penny character: a full-screen root panel, a character box of
 * stacked body-part sprites from the Penny atlas, and a hidden speech bubble with a word-wrapped
 * label. The constructor passes a config path to UICharacterView, and InitializeControl picks the
 * one universal builder for every supported screen class. Several poses are built as pairs of
 * sprites with one of each pair hidden. The builder ends by making the root panel Root.
 */
using UnityEngine;

namespace UI
{
	[UILayout("character_view_penny")]
	public class UIPennyView : UICharacterView
	{
		/// <summary>
		/// Only forwards the character's config path to the base class; all layout work happens in
		/// InitializeControl.
		/// </summary>
		public UIPennyView () : base("Configs/UICharacters/penny")
		{
			
		}
		
		/// <summary>
		/// Every listed classification maps to the same builder, and an unlisted one throws.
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
		/// Each child sprite gets the same name as its sprite. Both atlases and the font are loaded
		/// with Resources.Load, so a wrong path fails at the GetComponent call.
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
			// Subtracting -80 lowers the box so its bottom 80 px fall below the panel: with a
			// panel height of 768, y = 768 - 379 + 80 = 469, and the box ends at 848.
			sprite1.RelativePosition = new Vector3 (10f, panel1.Height - sprite1.Height - -80, 0f);
			
			// Sprite
			dfSprite sprite2 = sprite1.AddControl<dfSprite> ();
			sprite2.IsInteractive = false;
			dfAtlas atlas2 = ((GameObject)Resources.Load ("UI/Characters/PennyAtlas")).GetComponent<dfAtlas> ();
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
			sprite3.name = "EyeLids";
			sprite3.SpriteName = "EyeLids";
			// Starts hidden, so of the eye sprites only EyesRight shows at first.
			sprite3.IsVisible = false;
			sprite3.RelativePosition = new Vector3 (79f, 38f, 0f);
			
			// Sprite
			dfSprite sprite4 = sprite1.AddControl<dfSprite> ();
			sprite4.IsInteractive = false;
			sprite4.Atlas = atlas2;
			sprite4.AllowSignalEvents = false;
			sprite4.name = "EyesRight";
			sprite4.SpriteName = "EyesRight";
			sprite4.RelativePosition = new Vector3 (73f, 35f, 0f);
			
			// Sprite
			dfSprite sprite5 = sprite1.AddControl<dfSprite> ();
			sprite5.IsInteractive = false;
			sprite5.Atlas = atlas2;
			sprite5.AllowSignalEvents = false;
			sprite5.name = "BeakClosed";
			sprite5.SpriteName = "BeakClosed";
			// BeakClosed and BeakOpen share one position, so either can stand in for the other.
			// Only BeakOpen starts visible.
			sprite5.IsVisible = false;
			sprite5.RelativePosition = new Vector3 (154f, 131f, 0f);
			
			// Sprite
			dfSprite sprite6 = sprite1.AddControl<dfSprite> ();
			sprite6.IsInteractive = false;
			sprite6.Atlas = atlas2;
			sprite6.AllowSignalEvents = false;
			sprite6.name = "BeakOpen";
			sprite6.SpriteName = "BeakOpen";
			sprite6.RelativePosition = new Vector3 (154f, 131f, 0f);
			
			// Sprite
			dfSprite sprite7 = sprite1.AddControl<dfSprite> ();
			sprite7.IsInteractive = false;
			sprite7.Atlas = atlas2;
			sprite7.AllowSignalEvents = false;
			sprite7.name = "Clap";
			sprite7.SpriteName = "Clap";
			// Starts hidden, like the other alternate poses.
			sprite7.IsVisible = false;
			sprite7.RelativePosition = new Vector3 (93f, 201f, 0f);
			
			// Sprite
			dfSprite sprite8 = sprite1.AddControl<dfSprite> ();
			sprite8.IsInteractive = false;
			sprite8.Atlas = atlas2;
			sprite8.AllowSignalEvents = false;
			sprite8.name = "LeftArmUp";
			sprite8.SpriteName = "LeftArmUp";
			sprite8.RelativePosition = new Vector3 (160f, 218f, 0f);
			
			// Sprite
			dfSprite sprite9 = sprite1.AddControl<dfSprite> ();
			sprite9.IsInteractive = false;
			sprite9.Atlas = atlas2;
			sprite9.AllowSignalEvents = false;
			sprite9.name = "RightArmUp";
			sprite9.SpriteName = "RightArmUp";
			sprite9.RelativePosition = new Vector3 (25f, 164f, 0f);
			
			// Sprite
			dfSprite sprite10 = sprite1.AddControl<dfSprite> ();
			sprite10.IsInteractive = false;
			sprite10.Atlas = atlas2;
			sprite10.AllowSignalEvents = false;
			sprite10.name = "LeftArmDown";
			sprite10.SpriteName = "LeftArmDown";
			// The arms-down pair starts hidden and sits near the visible arms-up pair. For
			// example, LeftArmDown sits 5 px lower than LeftArmUp.
			sprite10.IsVisible = false;
			sprite10.RelativePosition = new Vector3 (160f, 223f, 0f);
			
			// Sprite
			dfSprite sprite11 = sprite1.AddControl<dfSprite> ();
			sprite11.IsInteractive = false;
			sprite11.Atlas = atlas2;
			sprite11.AllowSignalEvents = false;
			sprite11.name = "RightArmDown";
			sprite11.SpriteName = "RightArmDown";
			sprite11.IsVisible = false;
			sprite11.RelativePosition = new Vector3 (47f, 212f, 0f);
			
			// Panel
			dfPanel panel2 = panel1.AddControl<dfPanel> ();
			panel2.IsInteractive = false;
			panel2.Atlas = atlas1;
			panel2.AllowSignalEvents = false;
			panel2.name = "speechBubble";
			panel2.Pivot = dfPivotPoint.MiddleCenter;
			// The whole bubble starts hidden. No width or height is set here for the bubble panel
			// or its sliced sprite.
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
			// RectOffset takes left, right, top and bottom, giving 25 px at each side, 20 px at
			// the top and 70 px at the bottom around the wrapped text.
			label1.Padding = new RectOffset (25, 25, 20, 70);
			
			label1.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			
			Root = panel1;
		}
	}
}
