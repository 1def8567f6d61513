/*
 * Wraps a UICharacterSprite child in a view that re-raises its Added and Removed events with the
 * view as sender, and shows each speech line the sprite raises in a bubble above it. The bubble
 * moves through Hidden, Adding, Showing and Removing. It pops in with a scale tween and a pop
 * sound, then plays a speech sound from the config's list. It goes away after a delay or on a
 * click, and only when its shrink tween ends does it tell the sprite to continue its action queue.
 * Speech, animations and callbacks are queued through chainable methods that forward to the
 * sprite.
 */
using UnityEngine;
using Assets;
using Sounds;
using Utils;
using Holoville.HOTween;

namespace UI {
	public abstract class UICharacterView : UIView {

		#region Constants 

		private const float SpeechBubbleAnimationDuration = 0.5f;
		/// <summary>
		/// Seconds a fully shown bubble stays before RemoveSpeechBubble is invoked on its own.
		/// </summary>
		private const float SpeechBubbleAutoRemoveDuration = 8f;

		#endregion //Constants

		#region Constructors 

		protected UICharacterView(string configId) {
			InitializeControl();
			Setup(configId);
		}

		#endregion //Constructors

		#region Fields 

		private UICharacterSprite characterSprite = null;

		private dfControl speechBubble = null;
		private dfSprite speechSprite = null;
		private dfLabel speechLabel = null;
		/// <summary>
		/// Built only when the config lists at least one speech sound; while null, bubbles play
		/// only the pop sound.
		/// </summary>
		private RandomSequence<string> speechSoundSequence = null;

		private SpeechBubbleState speechBubbleState = SpeechBubbleState.Hidden;

		/// <summary>
		/// Sound started when the bubble finished growing, kept so it can be stopped once the
		/// bubble is gone.
		/// </summary>
		private string speechSoundId = null;

		/// <summary>
		/// Handle from DelayedInvocation for the pending auto-remove, cancelled whenever the bubble
		/// starts shrinking.
		/// </summary>
		private int speechBubbleAutoRemoveDelayId = -1;

		#endregion //Fields

		#region Public methods 

		private void Setup(string configId) {
			var config = Configs.ConfigFactory.Instance.GetConfig<Configs.UICharacterConfig>(configId);

			// sprite
			characterSprite = Find<UICharacterSprite>("characterSprite");
			characterSprite.Added += OnCharacterSpriteAdded;
			characterSprite.Removed += OnCharacterSpriteRemoved;
			characterSprite.SpeechAdded += OnSpeechAdded;
			characterSprite.Setup(config);

			// sounds
			if (config.SpeechSounds != null && config.SpeechSounds.Count > 0) {
				speechSoundSequence = new RandomSequence<string>(config.SpeechSounds);
			}

			// speech
			speechBubble = Find("speechBubble");
			speechSprite = Find<dfSprite>("speechSprite");
			speechLabel = Find<dfLabel>("speechLabel");
		}

		private void OnCharacterSpriteAdded(System.Object sender, System.EventArgs args) {
			if (Added != null) {
				Added(this, System.EventArgs.Empty);
			}
		}

		private void OnCharacterSpriteRemoved(System.Object sender, System.EventArgs args) {
			if (Removed != null) {
				Removed(this, System.EventArgs.Empty);
			}
		}

		private void OnSpeechAdded(System.Object sender, Events.EventArgs<string> args) {
			// A speech line raised while a bubble is present or still animating is dropped, not
			// queued.
			if (speechBubbleState != SpeechBubbleState.Hidden) {
				return;
			}
			speechBubbleState = SpeechBubbleState.Adding;

			// size
			speechLabel.Text = args.Value;
			// Picks the width a box of the same area would need for a 3:2 ratio: text measuring
			// 300 by 20 gives area 6000, width about 94.9 and, at that area, height about 63.2.
			var area = speechLabel.Width * speechLabel.Height;
			speechLabel.Width = Mathf.Sqrt(area * 1.5f); // aspect = 3 : 2
			speechSprite.Size = speechLabel.Size;
			speechBubble.IsVisible = true;
			speechBubble.Size = speechLabel.Size;
			var position = speechBubble.RelativePosition;
			// Puts the bubble's bottom edge at the top of the character sprite, so it sits just
			// above the character.
			position.y = characterSprite.RelativePosition.y - speechBubble.Height;
			speechBubble.RelativePosition = position;

			// relative position to the bubble
			speechBubble.transform.localScale = Vector3.one * 0.1f;
			speechLabel.RelativePosition = Vector3.zero;
			speechSprite.RelativePosition = Vector3.zero;

			// tween
			var parms = new TweenParms();
			// EaseOutBack overshoots slightly before settling; completion moves the state to
			// Showing.
			parms = parms.Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack).OnComplete(OnSpeechBubbleAddTweenCompleted);
			HOTween.To(speechBubble.transform, SpeechBubbleAnimationDuration, parms);

			// sound fx
			SoundManager.Instance.PlayFx("SoundFx/pop");
		}

		private void OnSpeechBubbleAddTweenCompleted() {
			speechBubbleState = SpeechBubbleState.Showing;

			// The delayed call goes through RemoveSpeechBubble, which does nothing unless the
			// state is still Showing.
			speechBubbleAutoRemoveDelayId = DelayedInvocation.Invoke(RemoveSpeechBubble, SpeechBubbleAutoRemoveDuration);

			if (speechSoundSequence != null) {
				// Next draws the sound from the random sequence; the id is kept so the shrink
				// completion can stop it.
				speechSoundId = speechSoundSequence.Next;
				SoundManager.Instance.PlayFx(speechSoundId);
			}
		}

		private void RemoveSpeechBubble() {
			// Only a fully shown bubble can be removed, so a click during the grow tween or a
			// second click during the shrink does nothing.
			if (speechBubbleState != SpeechBubbleState.Showing) {
				return;
			}
			speechBubbleState = SpeechBubbleState.Removing;

			// Cancelled here so a bubble dismissed by a click does not leave a pending auto-remove
			// that could hit a later bubble.
			DelayedInvocation.CancelInvoke(speechBubbleAutoRemoveDelayId);

			var parms = new TweenParms();
			parms = parms.Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack).OnComplete(OnSpeechBubbleRemoveTweenCompleted);
			HOTween.To(speechBubble.transform, SpeechBubbleAnimationDuration, parms);
		}

		private void OnSpeechBubbleRemoveTweenCompleted() {
			if (speechSoundId != null) {
				SoundManager.Instance.StopFx(speechSoundId);
				speechSoundId = null;
			}

			speechBubble.IsVisible = false;

			// Lets the sprite's current speech action complete so its queue moves on to the next
			// action.
			characterSprite.ContinueSpeech();

			// Set last, after the sprite is told to continue, so a new speech line can open a
			// bubble again.
			speechBubbleState = SpeechBubbleState.Hidden;
		}

		/// <summary>
		/// Returns this so calls can be chained, such as EnqueueSpeech followed by
		/// EnqueueAnimation.
		/// </summary>
		public UICharacterView EnqueueSpeech(string localizedTextId, params string[] animations) {
			characterSprite.EnqueueSpeech(localizedTextId, animations);
			return this;
		}

		public UICharacterView EnqueueAnimation(string name, int loops) {
			characterSprite.EnqueueAnimation(name, loops);
			return this;
		}

		public UICharacterView EnqueueCallback(System.Action callback) {
			characterSprite.EnqueueCallback(callback);
			return this;
		}

		public void Remove() {
			characterSprite.Remove();
		}

		/// <summary>
		/// A click dismisses a shown bubble early, then raises Clicked whatever the bubble state.
		/// </summary>
		protected override void OnClick(dfControl source) {
			RemoveSpeechBubble();

			if (Clicked != null) {
				Clicked(this, System.EventArgs.Empty);
			}
		}

		#endregion //Public methods

		#region Public events 

		public event System.EventHandler Added;
		public event System.EventHandler Removed;
		public event System.EventHandler Clicked;

		#endregion //Public events

		#region Enums 

		private enum SpeechBubbleState {
			Hidden,
			Adding,
			Showing,
			Removing
		}

		#endregion //Enums
	}
}
