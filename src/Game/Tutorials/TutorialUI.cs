/*
 * Builds and drives the tutorial overlay: a non-interactive dfGUI panel holding a bobbing arrow, a
 * text hint bubble and three pulsing idle dots. The constructor builds the controls and then looks
 * them up, so Find works only after Root is assigned. Show methods turn a world point into GUI
 * coordinates, place the control there and start or resume looping HOTween tweens. Hide methods
 * hide and pause them, and Dispose kills the tweens before the base disposal.
 */
using System.Collections.Generic;
using Assets;
using Holoville.HOTween;
using UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Tutorials {
	[UILayout("tutorial_ui")]
	public class TutorialUI : UIView {
		private dfControl arrowSprite;
		private Tweener arrowTween;
		
		private dfControl idleDots;
		private List<Tweener> idleDotsTweens;
		
		private dfControl hintBubble;
		
		
		public TutorialUI() {
			InitializeControl();
			Setup();
		}
		
		private void Setup() {
			// The overlay is sent behind its sibling controls.
			Root.SendToBack();
			arrowSprite = Find("arrowSprite");
			idleDots = Find("idleDots");
			hintBubble = Find("tutorialHintBubble");
			hintBubble.IsVisible = false;
		}
		
		public void ShowArrow(Vector3 worldPosition, string text) {
			// Hiding first pauses the arrow tween and hides any earlier hint, so each call starts
			// from a clean state.
			HideArrow();
			
			// The arrow is offset from the target by minus 30% of its width on x and minus its
			// full height on y; a 100x80 sprite gets (-30, -80).
			arrowSprite.RelativePosition = UIManager.WorldPointToGUI(worldPosition) + new Vector3(
				-arrowSprite.Width * 0.3f,
				-arrowSprite.Height,
				0f
			);
			arrowSprite.IsVisible = true;
			
			// The bob target lies 10% of the height further along negative y, which is 8 units for
			// an 80-high arrow, and it plays as an endless 0.6 s yoyo.
			var endPosition = arrowSprite.RelativePosition + new Vector3(0f, -arrowSprite.Height * 0.1f, 0f);
			var parms = new TweenParms()
				.Prop("RelativePosition", endPosition)
				.Ease(EaseType.EaseInOutSine)
				.Loops(int.MaxValue, LoopType.Yoyo)
			;
			
			// The tween is made once, then reset with the new target and replayed, since HideArrow
			// left it paused.
			if (arrowTween == null)
				arrowTween = HOTween.To(arrowSprite, 0.6f, parms);
			else {
				arrowTween.ResetAndChangeParms(TweenType.To, 0.6f, parms);
				arrowTween.Play();
			}
			
			if (!string.IsNullOrEmpty(text))
				ShowText(text);
		}
		
		public void ShowText(string text) {
			var label = this.Find<dfLabel>("tutorialHintLabel");
			label.Text = text;
			
			// The width becomes the square root of twice the current area. A 300x50 label (area
			// 15000) gets width sqrt(30000), about 173.
			var area = label.Width * label.Height;
			label.Width = Mathf.Sqrt(area * 2f);
			
			Find("tutorialHintTail").IsVisible = false;
			
			hintBubble.IsVisible = true;
			hintBubble.Opacity = 0f;
			
			var childrenSize = label.Size;
			Find("tutorialHintBackground").Size =
			hintBubble.Size = childrenSize;
			
			// position
			var x = (arrowSprite.RelativePosition.x < AssetClassificationUtil.ClassifiedScreenWidth / 2) ? (
				arrowSprite.RelativePosition.x + arrowSprite.Width * 1.1f
			) : (
				arrowSprite.RelativePosition.x - arrowSprite.Width * 0.1f - label.Width
			);
			// The bubble goes right of the arrow (arrow x plus 1.1 widths) when the arrow is in
			// the left half of the classified screen width, and left of it (arrow x minus 0.1
			// width minus label width) otherwise. The y value centers the label on the arrow:
			// arrow y 200, height 80 and label height 60 give 210.
			hintBubble.RelativePosition = new Vector3(
				x,
				arrowSprite.RelativePosition.y - (label.Height - arrowSprite.Height) / 2f
			);
			
			var fadeIn = new TweenParms().Prop("Opacity", 1);
			// Any running fade on the bubble is killed before the new fade from 0 to 1 over one
			// second, so two opacity tweens never run on it at once.
			HOTween.Kill(hintBubble);
			HOTween.To(hintBubble, 1f, fadeIn);
		}
		
		public void HideArrow() {
			arrowSprite.IsVisible = false;
			if (arrowTween != null)
				arrowTween.Pause();
			
			// Only a visible bubble is hidden and tweened back to 0; a bubble that is already
			// hidden is left alone.
			if (hintBubble.IsVisible) {
				hintBubble.IsVisible = false;
				HOTween.Kill(hintBubble);
				var fadeOut = new TweenParms().Prop("Opacity", 0);
				HOTween.To(hintBubble, 1f, fadeOut);
			}
		}
		
		public void ShowIdleDots(Vector3 worldPosition) {
			// The dots are centered on x (minus half the 42-unit width, so -21) and offset by
			// minus their height on y.
			idleDots.RelativePosition = UIManager.WorldPointToGUI(worldPosition) + new Vector3(
				-idleDots.Width * 0.5f,
				-idleDots.Height,
				0f
			);
			idleDots.IsVisible = true;
			
			// The three dot tweens are built on first use and after that only paused and resumed.
			// Each one pulses opacity to 1 over 0.8 s in an endless yoyo, and they start 0, 0.5
			// and 1 s apart so the dots light up in turn.
			if (idleDotsTweens == null) {
				idleDotsTweens = new List<Tweener>(3);
				var parms = new TweenParms()
					.Prop("Opacity", 1)
					.Ease(EaseType.EaseInOutSine)
					.Delay(0f)
					.Loops(int.MaxValue, LoopType.Yoyo)
				;
				idleDotsTweens.Add(HOTween.To(Find("idleDot_0"), 0.8f, parms));
				
				parms = new TweenParms()
					.Prop("Opacity", 1)
					.Ease(EaseType.EaseInOutSine)
					.Delay(0.5f)
					.Loops(int.MaxValue, LoopType.Yoyo)
				;
				idleDotsTweens.Add(HOTween.To(Find("idleDot_1"), 0.8f, parms));
				
				parms = new TweenParms()
					.Prop("Opacity", 1)
					.Ease(EaseType.EaseInOutSine)
					.Delay(1f)
					.Loops(int.MaxValue, LoopType.Yoyo)
				;
				idleDotsTweens.Add(HOTween.To(Find("idleDot_2"), 0.8f, parms));
			} else
				for (var i = 0; i < idleDotsTweens.Count; i++)
					idleDotsTweens[i].Play();
		}
		
		public void HideIdleDots() {
			idleDots.IsVisible = false;
			if (idleDotsTweens != null)
				for (var i = 0; i < idleDotsTweens.Count; i++)
					idleDotsTweens[i].Pause();
		}
		
		public override void Dispose() {
			// The tweens are killed and their fields nulled before the base disposal, so none
			// keeps animating the controls.
			if (arrowTween != null) {
				arrowTween.Kill();
				arrowTween = null;
			}
			
			if (idleDotsTweens != null) {
				for (var i = 0; i < idleDotsTweens.Count; i++)
					idleDotsTweens[i].Kill();
				idleDotsTweens = null;
			}
			
			base.Dispose();
		}
		
		protected override void InitializeControl() {
			// Every listed classification builds the same universal layout, and any other value
			// throws.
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
				throw new System.Exception("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
			}
		}
		
		private void __InitializeControl_Universal() {
			// The root panel is zero-sized at the origin and non-interactive, and the child
			// controls are positioned relative to it.
			var tutorialUI = UIManager.Instance.AddControl<dfPanel>();
			tutorialUI.IsInteractive = false;
			var atlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
			tutorialUI.Atlas = atlas;
			tutorialUI.AllowSignalEvents = false;
			tutorialUI.name = "tutorialUI";
			tutorialUI.Width = 0f;
			tutorialUI.Height = 0f;
			tutorialUI.RelativePosition = new Vector3(0f, 0f, 0f);
			
			var arrowSprite = tutorialUI.AddControl<dfTextureSprite>();
			arrowSprite.IsInteractive = false;
			arrowSprite.AllowSignalEvents = false;
			arrowSprite.name = "arrowSprite";
			arrowSprite.Texture = ResourceCache.GetAsset("Textures/TutorialArrow") as Texture;
			arrowSprite.IsVisible = false;
			arrowSprite.RelativePosition = new Vector3(0f, 0f, 0f);
			var idleDots = tutorialUI.AddControl<dfPanel>();
			idleDots.IsInteractive = false;
			idleDots.Atlas = atlas;
			idleDots.AllowSignalEvents = false;
			idleDots.name = "idleDots";
			// The dots panel is 42x12, with dots at x 0, 15 and 30. Each dot starts at opacity 0,
			// so it stays invisible until its tween runs.
			idleDots.Width = 42f;
			idleDots.Height = 12f;
			idleDots.IsVisible = false;
			idleDots.RelativePosition = new Vector3(0f, 0f, 0f);
			var idleDot_0 = idleDots.AddControl<dfTextureSprite>();
			idleDot_0.IsInteractive = false;
			idleDot_0.AllowSignalEvents = false;
			idleDot_0.name = "idleDot_0";
			idleDot_0.Texture = ResourceCache.GetAsset("Textures/TutorialDot") as Texture;
			idleDot_0.Opacity = 0f;
			idleDot_0.RelativePosition = new Vector3(0f, 0f, 0f);
			var idleDot_1 = idleDots.AddControl<dfTextureSprite>();
			idleDot_1.IsInteractive = false;
			idleDot_1.AllowSignalEvents = false;
			idleDot_1.name = "idleDot_1";
			idleDot_1.Texture = ResourceCache.GetAsset("Textures/TutorialDot") as Texture;
			idleDot_1.Opacity = 0f;
			idleDot_1.RelativePosition = new Vector3(15f, 0f, 0f);
			var idleDot_2 = idleDots.AddControl<dfTextureSprite>();
			idleDot_2.IsInteractive = false;
			idleDot_2.AllowSignalEvents = false;
			idleDot_2.name = "idleDot_2";
			idleDot_2.Texture = ResourceCache.GetAsset("Textures/TutorialDot") as Texture;
			idleDot_2.Opacity = 0f;
			idleDot_2.RelativePosition = new Vector3(30f, 0f, 0f);
			var hintBubble = tutorialUI.AddControl<dfPanel>();
			hintBubble.Atlas = atlas;
			hintBubble.AllowSignalEvents = false;
			hintBubble.name = "tutorialHintBubble";
			hintBubble.RelativePosition = new Vector3(0f, 0f, 0f);
			var tutorialHintBackground = hintBubble.AddControl<dfSlicedSprite>();
			tutorialHintBackground.IsInteractive = false;
			tutorialHintBackground.Atlas = atlas;
			tutorialHintBackground.AllowSignalEvents = false;
			tutorialHintBackground.name = "tutorialHintBackground";
			tutorialHintBackground.SpriteName = "hint-background";
			tutorialHintBackground.RelativePosition = new Vector3(0f, 0f, 0f);
			var tutorialHintTail = hintBubble.AddControl<dfSprite>();
			tutorialHintTail.IsInteractive = false;
			tutorialHintTail.Atlas = atlas;
			tutorialHintTail.AllowSignalEvents = false;
			tutorialHintTail.name = "tutorialHintTail";
			tutorialHintTail.SpriteName = "hint-tail";
			tutorialHintTail.Pivot = dfPivotPoint.MiddleCenter;
			tutorialHintTail.RelativePosition = new Vector3(0f, 0f, 0f);
			tutorialHintTail.transform.localScale = new Vector3(1f, -1f, 1f);
			var tutorialHintLabel = hintBubble.AddControl<dfLabel>();
			tutorialHintLabel.IsInteractive = false;
			tutorialHintLabel.Atlas = atlas;
			var font = (Resources.Load("UI/SpeechBubbleFont") as GameObject).GetComponent<dfFontBase>();
			tutorialHintLabel.Font = font;
			tutorialHintLabel.AllowSignalEvents = false;
			// AutoSize is off while AutoHeight and word wrap are on, so ShowText can set the width
			// and the height follows the text.
			tutorialHintLabel.AutoSize = false;
			tutorialHintLabel.Color = new Color32(0, 0, 0, 0);
			tutorialHintLabel.DisabledColor = new Color32(0, 0, 0, 0);
			tutorialHintLabel.Outline = false;
			tutorialHintLabel.OutlineSize = 2;
			tutorialHintLabel.OutlineColor = new Color32(255, 93, 150, 255);
			tutorialHintLabel.name = "tutorialHintLabel";
			tutorialHintLabel.AutoHeight = true;
			tutorialHintLabel.WordWrap = true;
			tutorialHintLabel.TextAlignment = TextAlignment.Center;
			tutorialHintLabel.Padding = new RectOffset(15, 15, 15, 15);
			tutorialHintLabel.RelativePosition = new Vector3(0f, 0f, 0f);
			
			// Root is assigned last, and the Find calls and SendToBack in Setup depend on it.
			Root = tutorialUI;
		}
	}
}
