/*
 * Builds a full-screen message popup with a centred window, a word-wrapped message label and one
 * of two button rows, then reports which button was pressed. The constructor builds the control
 * tree through InitializeControl, fills it in through Setup and then calls Open(0.0f). Setup finds
 * controls by the names the builder gives them, so that order has to hold. OnClick maps the
 * pressed control's name to OkResult or CancelResult and passes it to Close. MessageText reads or
 * replaces the label text afterwards.
 */
using UnityEngine;

namespace UI
{
	[UILayout("message_popup")]
	public class UIMessagePopup : UIPopupBase
	{
		/// <summary>
		/// These are static instances, so every popup passes the same OkResult or CancelResult
		/// object to Close.
		/// </summary>
		public static readonly CloseResult OkResult = new CloseResult ("ok");
		public static readonly CloseResult CancelResult = new CloseResult ("cancel");

		/// <summary>
		/// Chooses which button row Setup shows: None hides both rows, OK shows the single tick
		/// button, and OKCancel shows the cross-and-tick row.
		/// </summary>
		public enum MessageButtons
		{		
			None = 0,
			OK,
			OKCancel
		};
		
		/// <summary>
		/// The build, fill and open steps run in this order. messageLabel stays null until Setup
		/// runs here, so MessageText only works once this constructor has got past Setup.
		/// </summary>
		public UIMessagePopup (string message, MessageButtons buttons) : base (true)
		{		
			InitializeControl ();
			Setup(message, buttons);
			Open (0.0f);
		}
		
		/// <summary>
		/// Setup caches this label from the built tree, and MessageText reads and writes through
		/// it.
		/// </summary>
		dfLabel messageLabel = null;
		
		/// <summary>
		/// All six listed screen classes share the one universal layout. Any other value of Current
		/// throws, so a new classification must be added here before the popup can be built.
		/// </summary>
		protected override void InitializeControl ()
		{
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
		/// Builds the control tree under a new UIManager control and ends by making the outer panel
		/// Root. The '* 100 / 100f' factors keep each size at its full value as a float.
		/// Resources.Load returns null for a missing asset, so a wrong atlas or font path fails at
		/// the GetComponent call.
		/// </summary>
		private void __InitializeControl_Universal ()
		{
			// Panel
			dfPanel panel1 = UIManager.Instance.AddControl<dfPanel> ();
			dfAtlas atlas1 = ((GameObject)Resources.Load ("UI/UIAtlas")).GetComponent<dfAtlas> ();
			panel1.Atlas = atlas1;
			panel1.AllowSignalEvents = false;
			panel1.name = "messagePopup";
			panel1.Width = Assets.AssetClassificationUtil.ClassifiedScreenWidth * 100 / 100f;
			panel1.Height = Assets.AssetClassificationUtil.ClassifiedScreenHeight * 100 / 100f;
			panel1.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			// SlicedSprite
			dfSlicedSprite slicedSprite1 = panel1.AddControl<dfSlicedSprite> ();
			slicedSprite1.Atlas = atlas1;
			slicedSprite1.AllowSignalEvents = false;
			slicedSprite1.SpriteName = "background-3";
			slicedSprite1.name = "overlay";
			slicedSprite1.Width = panel1.Width * 100 / 100f;
			slicedSprite1.Height = panel1.Height * 100 / 100f;
			slicedSprite1.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			// Panel
			dfPanel panel2 = panel1.AddControl<dfPanel> ();
			panel2.Atlas = atlas1;
			panel2.AllowSignalEvents = false;
			panel2.name = "mainContainer";
			panel2.Width = 500;
			panel2.Height = 400;
			panel2.Pivot = dfPivotPoint.MiddleCenter;
			// Centres the 500 by 400 window in the full-screen panel: on a 1024 by 768 screen the
			// offset is (262, 184).
			panel2.RelativePosition = new Vector3 ((panel1.Width - panel2.Width) / 2f, (panel1.Height - panel2.Height) / 2f, 0f);
			
			// WindowBackground
			UIWindowBackground backgroundControl = panel2.AddControl<UIWindowBackground> ();
			backgroundControl.Atlas = atlas1;
			dfFontBase font1 = ((GameObject)Resources.Load ("UI/IxdadorHolland-38")).GetComponent<dfFontBase> ();
			backgroundControl.Font = font1;
			backgroundControl.AllowSignalEvents = false;
			
			backgroundControl.TextColor = new Color32 (255, 246, 110, 255);

			backgroundControl.TextOutline = true;
			backgroundControl.TextOutlineSize = 2;
			backgroundControl.TextOutlineColor = new Color32 (255, 93, 150, 255);

			backgroundControl.BackgroundSprite = "background-1";
			backgroundControl.FrameSprite = "window-frame";
			backgroundControl.HeaderSprite = "window-header";
			backgroundControl.OverlayLeftSprite = "window-overlay-left";
			backgroundControl.OverlayRightSprite = "window-overlay-right";
			backgroundControl.HeaderPadding = new Rect(60f, 14f, 60f, -6f);
			backgroundControl.BackgroundPadding = new Rect(30f, 18f, 30f, 75f);
			backgroundControl.OverlayLeftOffset = new Vector3 (-7f, -31f);
			backgroundControl.OverlayRightOffset = new Vector3 (7f, -28);
			backgroundControl.name = "windowBackground";
			backgroundControl.ViewOptions = UIWindowBackground.Options.OverlayLeft | UIWindowBackground.Options.OverlayRight;
			backgroundControl.Anchor = dfAnchorStyle.All;
			
			backgroundControl.Width = panel2.Width * 100 / 100f;
			backgroundControl.Height = panel2.Height * 100 / 100f;
			backgroundControl.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			// Label
			dfLabel label1 = panel2.AddControl<dfLabel> ();
			label1.IsInteractive = false;
			label1.Atlas = atlas1;
			dfFontBase font2 = ((GameObject)Resources.Load ("UI/IxdadorHolland-32")).GetComponent<dfFontBase> ();
			label1.Font = font2;
			label1.AllowSignalEvents = false;
			label1.AutoSize = false;
			
			label1.Color = new Color32 (255, 246, 110, 255);
			label1.DisabledColor = new Color32 (255, 246, 110, 255);
			label1.Outline = true;
			label1.OutlineSize = 2;
			label1.OutlineColor = new Color32 (255, 93, 150, 255);
			label1.name = "messageLabel";
			
			label1.WordWrap = true;
			label1.TextAlignment = TextAlignment.Center;
			label1.VerticalAlignment = dfVerticalAlignment.Middle;
			
			// Keeps 50 px on each side and 30 px above, and stops 90 px above the window bottom
			// where the button rows sit. That gives a width of 500 - 100 = 400 and a height of 400
			// - 120 = 280.
			label1.Width = panel2.Width - 50 - 50;
			label1.Height = panel2.Height - 30 - 90;
			label1.RelativePosition = new Vector3 (50f, 30f, 0f);
			
			// Panel
			dfPanel panel3 = panel2.AddControl<dfPanel> ();
			panel3.IsInteractive = false;
			panel3.Atlas = atlas1;
			panel3.AllowSignalEvents = false;
			panel3.name = "okControls";
			panel3.Width = 77;
			panel3.Height = 80;
			panel3.Anchor = dfAnchorStyle.Bottom;
			// Centres the 77 px row and leaves 10 px below it: x = (500 - 77) / 2 = 211.5, y = 400
			// - 80 - 10 = 310.
			panel3.RelativePosition = new Vector3 ((panel2.Width - panel3.Width) / 2f, panel2.Height - panel3.Height - 10, 0f);
			
			// Button
			UIButton button1 = panel3.AddControl<UIButton> ();
			button1.Atlas = atlas1;
			button1.Font = font2;
			button1.AllowSignalEvents = false;
			button1.BackgroundSprite = "button-skin-up";
			button1.PressedSprite = "button-skin-down";
			button1.IconSprite = "icon-tick";
			button1.IconOffset = new Vector2 (13f, 18f);
			button1.name = "okButton";
			button1.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			// Panel
			dfPanel panel4 = panel2.AddControl<dfPanel> ();
			panel4.IsInteractive = false;
			panel4.Atlas = atlas1;
			panel4.AllowSignalEvents = false;
			panel4.name = "okCancelControls";
			panel4.Width = 187;
			panel4.Height = 80;
			panel4.Anchor = dfAnchorStyle.Bottom;
			// Uses the same bottom placement for the wider 187 px row: x = (500 - 187) / 2 =
			// 156.5, y = 310.
			panel4.RelativePosition = new Vector3 ((panel2.Width - panel4.Width) / 2f, panel2.Height - panel4.Height - 10, 0f);
			
			// Button
			UIButton button2 = panel4.AddControl<UIButton> ();
			button2.Atlas = atlas1;
			button2.Font = font2;
			button2.AllowSignalEvents = false;
			button2.BackgroundSprite = "button-skin-up";
			button2.PressedSprite = "button-skin-down";
			button2.IconSprite = "icon-cross";
			button2.IconOffset = new Vector2 (18f, 18f);
			button2.name = "cancelButton";
			button2.RelativePosition = new Vector3 (0f, 0f, 0f);
			
			// Button
			UIButton button3 = panel4.AddControl<UIButton> ();
			button3.Atlas = atlas1;
			button3.Font = font2;
			button3.AllowSignalEvents = false;
			button3.BackgroundSprite = "button-skin-up";
			button3.PressedSprite = "button-skin-down";
			button3.IconSprite = "icon-tick";
			button3.IconOffset = new Vector2 (13f, 18f);
			// Shares the name okButton with the single-button row, so OnClick treats both tick
			// buttons alike.
			button3.name = "okButton";
			// Sits 110 px right of the cancel button inside the same 187 px row.
			button3.RelativePosition = new Vector3 (110f, 0f, 0f);

			Root = panel1;
		}

		void Setup(string message, MessageButtons buttons)
		{
			// The names looked up here must stay in step with the names the builder assigns.
			messageLabel = Find<dfLabel>("messageLabel");
			messageLabel.Text = message;
			// A value outside the three members matches no case and leaves both rows visible as
			// built.
			switch (buttons)
			{
				case MessageButtons.None:
					Find("okControls").IsVisible = false;
					Find("okCancelControls").IsVisible = false;
					break;
				
				case MessageButtons.OK:
					Find("okControls").IsVisible = true;
					Find("okCancelControls").IsVisible = false;
					break;
				
				case MessageButtons.OKCancel:
					Find("okControls").IsVisible = false;
					Find("okCancelControls").IsVisible = true;
					break;
			}
		}

		/// <summary>
		/// Only the clicked control's name decides the result. Clicks on a control named neither
		/// okButton nor cancelButton do nothing here.
		/// </summary>
		protected override void OnClick (dfControl source) {
			if (source.name == "okButton")
			{
				Close(OkResult);
			}
			else if (source.name == "cancelButton")
			{
				Close(CancelResult);
			}
		}
		
		/// <summary>
		/// Goes through the label found by Setup, so the text can change while the popup is open.
		/// </summary>
		public string MessageText
		{
			get { return messageLabel.Text; }
			set { messageLabel.Text = value; }
		}
	}
}
