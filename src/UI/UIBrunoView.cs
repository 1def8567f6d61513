/*
 * Builds the on-screen layout of one character view. The constructor passes the bruno character
 * config path to UICharacterView, and InitializeControl builds a full-screen panel holding a
 * layered character sprite and a hidden speech bubble, then sets Root. Each body part is a
 * separate sprite from the same character atlas. Alternate poses are stacked at nearby offsets,
 * with one of each pair hidden.
 */
using UnityEngine;

namespace UI
{
	// You can modify Template/UIBrunoView.json and run 'NGUIHelper layout' command, 
	// then this class will be updated automatically
	[UILayout("character_view_bruno")]
	public class UIBrunoView : UICharacterView
	{
		/// <summary>
		/// This subclass supplies only the config path and the layout below.
		/// </summary>
		public UIBrunoView() : base("Configs/UICharacters/bruno")
		{

		}

		/// <summary>
		/// All six listed classifications share one layout; any other value throws with the
		/// unsupported classification in the message.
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
		/// Control names such as characterSprite, EyeLids, MouthOpen, speechBubble and speechLabel
		/// are set explicitly, so any lookup by name depends on them staying as they are.
		/// </summary>
		private void __InitializeControl_Universal() {
            var uiManager = UIManager.Instance;
            var uiAtlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
			dfPanel uiCharacter;
			{ // uiCharacter
				uiCharacter = uiManager.AddControl<dfPanel>();
				uiCharacter.Atlas = uiAtlas;
				uiCharacter.AllowSignalEvents = false;
				uiCharacter.name = "uiCharacter";
				uiCharacter.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100 / 100;
				uiCharacter.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100 / 100;
				uiCharacter.RelativePosition = new Vector3(0, 0, 0);
				{ // characterSprite
					var characterSprite = uiCharacter.AddControl<UICharacterSprite>();
					characterSprite.IsInteractive = false;
					characterSprite.AllowSignalEvents = false;
					characterSprite.name = "characterSprite";
					characterSprite.Width = 292;
					characterSprite.Height = 379;
					// The 292 by 379 sprite sits 10 units from the left, and its bottom lies 80
					// units below the screen edge because subtracting -80 adds 80. On a 640-high
					// classified screen, y = 640 - 379 + 80 = 341 and the bottom reaches 720.
					characterSprite.RelativePosition = new Vector3(10, uiCharacter.Height - characterSprite.Height - -80, 0);
					{ // BaseBody
						// BaseBody sits at the sprite origin, and every other part is placed
						// relative to the same origin.
						var BaseBody = characterSprite.AddControl<dfSprite>();
						BaseBody.IsInteractive = false;
                        var atlas = (Resources.Load("UI/Characters/BrunoAtlas") as GameObject).GetComponent<dfAtlas>();
						BaseBody.Atlas = atlas;
						BaseBody.AllowSignalEvents = false;
						BaseBody.name = "BaseBody";
						BaseBody.SpriteName = "BaseBody";
						BaseBody.RelativePosition = new Vector3(0, 0, 0);
					}
					{ // EyeLids
						// EyeLids and EyesRight share the offset (77, 26) and so overlap exactly;
						// only EyesRight starts visible.
						var EyeLids = characterSprite.AddControl<dfSprite>();
						EyeLids.IsInteractive = false;
                        var atlas = (Resources.Load("UI/Characters/BrunoAtlas") as GameObject).GetComponent<dfAtlas>();
						EyeLids.Atlas = atlas;
						EyeLids.AllowSignalEvents = false;
						EyeLids.name = "EyeLids";
						EyeLids.SpriteName = "EyeLids";
						EyeLids.IsVisible = false;
						EyeLids.RelativePosition = new Vector3(77, 26, 0);
					}
					{ // EyesRight
						var EyesRight = characterSprite.AddControl<dfSprite>();
						EyesRight.IsInteractive = false;
                        var atlas = (Resources.Load("UI/Characters/BrunoAtlas") as GameObject).GetComponent<dfAtlas>();
						EyesRight.Atlas = atlas;
						EyesRight.AllowSignalEvents = false;
						EyesRight.name = "EyesRight";
						EyesRight.SpriteName = "EyesRight";
						EyesRight.RelativePosition = new Vector3(77, 26, 0);
					}
					{ // MouthClosed
						// MouthClosed starts hidden at (100, 112) and MouthOpen starts visible at
						// (98, 112), two units apart on x.
						var MouthClosed = characterSprite.AddControl<dfSprite>();
						MouthClosed.IsInteractive = false;
                        var atlas = (Resources.Load("UI/Characters/BrunoAtlas") as GameObject).GetComponent<dfAtlas>();
						MouthClosed.Atlas = atlas;
						MouthClosed.AllowSignalEvents = false;
						MouthClosed.name = "MouthClosed";
						MouthClosed.SpriteName = "MouthClosed";
						MouthClosed.IsVisible = false;
						MouthClosed.RelativePosition = new Vector3(100, 112, 0);
					}
					{ // MouthOpen
						var MouthOpen = characterSprite.AddControl<dfSprite>();
						MouthOpen.IsInteractive = false;
                        var atlas = (Resources.Load("UI/Characters/BrunoAtlas") as GameObject).GetComponent<dfAtlas>();
						MouthOpen.Atlas = atlas;
						MouthOpen.AllowSignalEvents = false;
						MouthOpen.name = "MouthOpen";
						MouthOpen.SpriteName = "MouthOpen";
						MouthOpen.RelativePosition = new Vector3(98, 112, 0);
					}
					{ // LeftArmUp
						// Arms come in up and down pairs: both up sprites start visible and both
						// down sprites start hidden, with the down poses lower at y 153 and 159.
						var LeftArmUp = characterSprite.AddControl<dfSprite>();
						LeftArmUp.IsInteractive = false;
                        var atlas = (Resources.Load("UI/Characters/BrunoAtlas") as GameObject).GetComponent<dfAtlas>();
						LeftArmUp.Atlas = atlas;
						LeftArmUp.AllowSignalEvents = false;
						LeftArmUp.name = "LeftArmUp";
						LeftArmUp.SpriteName = "LeftArmUp";
						LeftArmUp.RelativePosition = new Vector3(225, 66, 0);
					}
					{ // RightArmUp
						var RightArmUp = characterSprite.AddControl<dfSprite>();
						RightArmUp.IsInteractive = false;
                        var atlas = (Resources.Load("UI/Characters/BrunoAtlas") as GameObject).GetComponent<dfAtlas>();
						RightArmUp.Atlas = atlas;
						RightArmUp.AllowSignalEvents = false;
						RightArmUp.name = "RightArmUp";
						RightArmUp.SpriteName = "RightArmUp";
						// The negative x places this arm 32 units left of the sprite origin,
						// outside the sprite rectangle.
						RightArmUp.RelativePosition = new Vector3(-32, 65, 0);
					}
					{ // LeftArmDown
						var LeftArmDown = characterSprite.AddControl<dfSprite>();
						LeftArmDown.IsInteractive = false;
                        var atlas = (Resources.Load("UI/Characters/BrunoAtlas") as GameObject).GetComponent<dfAtlas>();
						LeftArmDown.Atlas = atlas;
						LeftArmDown.AllowSignalEvents = false;
						LeftArmDown.name = "LeftArmDown";
						LeftArmDown.SpriteName = "LeftArmDown";
						LeftArmDown.IsVisible = false;
						LeftArmDown.RelativePosition = new Vector3(221, 153, 0);
					}
					{ // RightArmDown
						var RightArmDown = characterSprite.AddControl<dfSprite>();
						RightArmDown.IsInteractive = false;
                        var atlas = (Resources.Load("UI/Characters/BrunoAtlas") as GameObject).GetComponent<dfAtlas>();
						RightArmDown.Atlas = atlas;
						RightArmDown.AllowSignalEvents = false;
						RightArmDown.name = "RightArmDown";
						RightArmDown.SpriteName = "RightArmDown";
						RightArmDown.IsVisible = false;
						RightArmDown.RelativePosition = new Vector3(3, 159, 0);
					}
				}
				{ // speechBubble
					// The bubble starts hidden at (20, 0) near the top-left of the screen panel
					// and pivots around its center.
					var speechBubble = uiCharacter.AddControl<dfPanel>();
					speechBubble.IsInteractive = false;
					speechBubble.Atlas = uiAtlas;
					speechBubble.AllowSignalEvents = false;
					speechBubble.name = "speechBubble";
					speechBubble.Pivot = dfPivotPoint.MiddleCenter;
					speechBubble.IsVisible = false;
					speechBubble.RelativePosition = new Vector3(20, 0, 0);
					{ // speechSprite
						var speechSprite = speechBubble.AddControl<dfSlicedSprite>();
						speechSprite.IsInteractive = false;
						speechSprite.Atlas = uiAtlas;
						speechSprite.AllowSignalEvents = false;
						speechSprite.name = "speechSprite";
						speechSprite.SpriteName = "speech-bubble";
						speechSprite.RelativePosition = new Vector3(0, 0, 0);
					}
					{ // speechLabel
						var speechLabel = speechBubble.AddControl<dfLabel>();
						speechLabel.IsInteractive = false;
						speechLabel.Atlas = uiAtlas;
						var Font = (Resources.Load("UI/SpeechBubbleFont") as GameObject).GetComponent<dfFontBase>();
						speechLabel.Font = Font;
						speechLabel.AllowSignalEvents = false;
						speechLabel.AutoSize = false;
						speechLabel.Color = new Color32(0, 0, 0, 0);
						speechLabel.DisabledColor = new Color32(0, 0, 0, 0);
						speechLabel.Outline = false;
						speechLabel.OutlineSize = 2;
						speechLabel.OutlineColor = new Color32(255, 93, 150, 255);
						speechLabel.name = "speechLabel";
						speechLabel.AutoHeight = true;
						speechLabel.WordWrap = true;
						speechLabel.TextAlignment = UnityEngine.TextAlignment.Center;
						// RectOffset takes left, right, top and bottom, so text keeps 25 units
						// from each side, 20 from the top and 70 from the bottom; with AutoHeight
						// and WordWrap the label grows downward as text wraps.
						speechLabel.Padding = new RectOffset(25, 25, 20, 70);
						speechLabel.RelativePosition = new Vector3(0, 0, 0);
					}
				}
			}
			// Root receives the finished tree once every child has been added.
			this.Root = uiCharacter;
		} // end of InitializeControl
	} // end of control
} // end of namespace
