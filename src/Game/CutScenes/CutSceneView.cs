/*
 * Shows one speech bubble at a time over the cut-scene and calls back the caller when that bubble
 * has gone. The constructor builds the control tree and then looks up the bubble, sprite and label
 * by name. ShowSpeech scales the bubble in and starts a talk sound. The bubble then stays until an
 * eight-second timer ends or the view is clicked, and RemoveSpeechBubble scales it out. When that
 * tween completes, the sound stops, the view hides and the stored callback runs. A single state
 * field moves Hidden, Adding, Showing, Removing and back to Hidden, and it decides which calls are
 * ignored.
 */
using System;

using UnityEngine;

using Configs;
using UI;

using Assets;

using Utils;

using Sounds;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace Game.CutScenes
{
	[UILayout("game_cutscene_view")]
	public class CutSceneView : UIView
	{
		// ------------------------------------------------------------------
		// private
		
		private const float SpeechBubbleAnimationDuration = 0.5f;
		/// <summary>
		/// Seconds a fully shown bubble stays before it removes itself; a click removes it sooner.
		/// </summary>
		private const float SpeechBubbleAutoRemoveDuration = 8;				
		private dfControl speechBubble;
		private dfSprite speechSprite;
		private dfLabel speechLabel;
		private SpeechBubbleState speechBubbleState = SpeechBubbleState.Hidden;
		/// <summary>
		/// Runs once the bubble has fully scaled out, so a caller can chain the next line of speech
		/// from here.
		/// </summary>
		private Action speechCompletedCallback;
		/// <summary>
		/// Id of the talk sound now playing, kept so the remove step can stop it; null when no talk
		/// sound is playing.
		/// </summary>
		private string speechSoundId;
		
		/// <summary>
		/// Source of talk sound ids; one id is taken with Next each time a bubble finishes scaling
		/// in.
		/// </summary>
		private readonly RandomSequence<string> SpeechSoundIds = new RandomSequence<string>(new[] { "SoundFx/penny_talk_01", 
			                                                                       "SoundFx/penny_talk_02", 
			                                                                       "SoundFx/penny_talk_03", 
			                                                                       "SoundFx/penny_talk_04", 
			                                                                       "SoundFx/penny_talk_05" });
		
		/// <summary>
		/// Handle of the pending auto-remove call; it stays -1 until the first bubble finishes
		/// scaling in.
		/// </summary>
		private int speechBubbleAutoRemoveDelayId = -1;

		
		public CutSceneView()
		{
			// must happen first
			InitializeControl();
			
			// Setup finds controls by the names given in __InitializeControl_Universal, so it only
			// works after InitializeControl has built them.
			Setup();
			
			// hide by default
			IsVisible = false;
		}

		
		private void Setup()
		{
			speechBubble = Find("speechBubble");
			speechSprite = this.Find<dfSprite>("speechSprite");
			speechLabel = this.Find<dfLabel>("speechLabel");
		}
				
		
		public void ShowSpeech(string text, Vector3 worldPosition, Action completedCallback)
		{
			// A request made while a bubble is adding, showing or removing is dropped, and its
			// callback is never called.
			if (speechBubbleState != SpeechBubbleState.Hidden)
			{
				return;
			}
			
			IsVisible = true;
			speechCompletedCallback = completedCallback;
			speechBubbleState = SpeechBubbleState.Adding;
			
			// try to make label as square as possible
			speechLabel.Text = text;
			// The label word-wraps at its current width, so width times height gives the text's
			// area. Widening to sqrt(area * 1.5) moves the bubble toward a square. For example, a
			// 400 by 60 label has area 24000, and sqrt(36000) is about 190.
			var bubbleArea = speechLabel.Width * speechLabel.Height;
			speechLabel.Width = Mathf.Sqrt(bubbleArea * 1.5f);
			
			// sync sprite with label
			speechSprite.Size = speechLabel.Size;
			
			speechBubble.IsVisible = true;
			speechBubble.Size = speechLabel.Size;
			// Converts the world point to GUI space and lifts the bubble by 0.9 of its height so
			// it sits above the speaker.
			speechBubble.RelativePosition = UIManager.WorldPointToGUI(worldPosition) - new Vector3(0, speechBubble.Height * 0.9f, 0);
			// Starts at a tenth of full size; the tween below grows it to full size, and
			// EaseOutBack overshoots slightly.
			speechBubble.transform.localScale = Vector3.one * 0.1f;
			
			speechLabel.RelativePosition = Vector3.zero;
			speechSprite.RelativePosition = Vector3.zero;
			
			var parms = new TweenParms()
				.Prop("localScale", Vector3.one)					
				.Ease(EaseType.EaseOutBack)
				.OnComplete(OnSpeechBubbleAddTweenCompleted)
				;
			
			HOTween.To(speechBubble.transform, SpeechBubbleAnimationDuration, parms);
			
			SoundManager.Instance.PlayFx("SoundFx/pop");
		}
		
		
		private void OnSpeechBubbleAddTweenCompleted()
		{
			speechBubbleState = SpeechBubbleState.Showing;
			// Schedules the auto-remove. Because RemoveSpeechBubble cancels this handle, an early
			// click does not also trigger a later removal.
			speechBubbleAutoRemoveDelayId = DelayedInvocation.Invoke(RemoveSpeechBubble, SpeechBubbleAutoRemoveDuration);
			
			speechSoundId = SpeechSoundIds.Next;
			SoundManager.Instance.PlayFx(speechSoundId);
		}
		
		
		private void RemoveSpeechBubble()
		{
			// state guard
			if (speechBubbleState != SpeechBubbleState.Showing)
			{
				// Only a fully shown bubble can be removed, so a click during either tween is
				// ignored and the timer and a click cannot both start a removal.
				return;
			}
			
			speechBubbleState = SpeechBubbleState.Removing;
			
			DelayedInvocation.CancelInvoke(speechBubbleAutoRemoveDelayId);
						
			var parms = new TweenParms()
				.Prop("localScale", Vector3.zero)					
				.Ease(EaseType.EaseInBack)
				.OnComplete(OnSpeechBubbleRemoveTweenCompleted)
				;
			
			HOTween.To(speechBubble.transform, SpeechBubbleAnimationDuration, parms);
		}
		
		
		private void OnSpeechBubbleRemoveTweenCompleted()
		{
			if (speechSoundId != null)
			{
				SoundManager.Instance.StopFx(speechSoundId);
				speechSoundId = null;
			}
			
			IsVisible = false;
			speechBubble.IsVisible = false;
			speechBubbleState = SpeechBubbleState.Hidden;

			// Clears the field before invoking, because the callback may call ShowSpeech, which
			// stores a new callback. The state is already Hidden by then, so that new request is
			// accepted.
			var callback = speechCompletedCallback;
			speechCompletedCallback = null;
			if (callback != null)
				callback();
		}
		
		
		protected override void OnClick(dfControl source)
		{
			// A click anywhere on the view dismisses the current bubble early.
			RemoveSpeechBubble();
		}	

		/// ------------------------------------------------------------------	
		
		override protected void InitializeControl()
		{
			// All six supported classifications share one layout; any other value throws.
			switch (AssetClassificationUtil.Current)
			{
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
		
		
		private void __InitializeControl_Universal()
		{
var _cs = UIManager.Instance.AddControl<dfPanel>();	
var _atlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
_cs.Atlas = _atlas;
_cs.AllowSignalEvents = false;
_cs.name = "character3dCutsceneView";
// The factor 100f/100f*1f equals 1, so the root panel covers the full classified screen.
_cs.Width = (AssetClassificationUtil.ClassifiedScreenWidth * 100f/100f*1f);
_cs.Height = (AssetClassificationUtil.ClassifiedScreenHeight * 100f/100f*1f);
_cs.RelativePosition = new Vector3(0f, 0f, 0f);


var _speechBubbleCs = _cs.AddControl<dfPanel>();
_speechBubbleCs.IsInteractive = false;
_speechBubbleCs.Atlas = _atlas;
_speechBubbleCs.AllowSignalEvents = false;
_speechBubbleCs.name = "speechBubble";
// The centre pivot makes the scale tweens in ShowSpeech and RemoveSpeechBubble grow and shrink the
// bubble around its middle.
_speechBubbleCs.Pivot = dfPivotPoint.MiddleCenter;
_speechBubbleCs.IsVisible = false;
_speechBubbleCs.RelativePosition = new Vector3(20f, 0f, 0f);


var _speechSpriteCs = _speechBubbleCs.AddControl<dfSlicedSprite>();
_speechSpriteCs.IsInteractive = false;
_speechSpriteCs.Atlas = _atlas;
_speechSpriteCs.AllowSignalEvents = false;
_speechSpriteCs.name = "speechSprite";
_speechSpriteCs.SpriteName = "speech-bubble";
_speechSpriteCs.RelativePosition = new Vector3(0f, 0f, 0f);


var _speechLabelCs = _speechBubbleCs.AddControl<dfLabel>();
_speechLabelCs.IsInteractive = false;
_speechLabelCs.Atlas = _atlas;
var _speechLabelCs_Font = (Resources.Load("UI/SpeechBubbleFont") as GameObject).GetComponent<dfFontBase>();
_speechLabelCs.Font = _speechLabelCs_Font;
_speechLabelCs.AllowSignalEvents = false;
// AutoSize is off and AutoHeight is on, so the label keeps the width ShowSpeech sets and derives
// its height from the wrapped text.
_speechLabelCs.AutoSize = false;
_speechLabelCs.Color = new Color32(0, 0, 0, 0);
_speechLabelCs.DisabledColor = new Color32(0, 0, 0, 0);
_speechLabelCs.Outline = false;
_speechLabelCs.OutlineSize = 2;
_speechLabelCs.OutlineColor = new Color32(255, 93, 150, 255);
_speechLabelCs.name = "speechLabel";
_speechLabelCs.AutoHeight = true;
_speechLabelCs.WordWrap = true;
_speechLabelCs.TextAlignment = TextAlignment.Center;
// Padding is left 25, right 25, top 20 and bottom 70, so the text sits inside the bubble sprite
// with a larger margin below.
_speechLabelCs.Padding = new RectOffset(25, 25, 20, 70);
_speechLabelCs.RelativePosition = new Vector3(0f, 0f, 0f);

			Root = _cs;
		}
		
		
		private enum SpeechBubbleState
		{
			Hidden,
			Adding,
			Showing,
			Removing
		}
	}
}
