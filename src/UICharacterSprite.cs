/*
 * Character control that plays frame-based animations from its UICharacterConfig by toggling the
 * visibility of named child sprites, and runs a queue of actions one at a time from Update. Speech
 * actions raise SpeechAdded, play their animations in sequence and then wait for ContinueSpeech.
 * Animation actions wait for their animation to report completion, and callback actions run and
 * finish at once. Setup slides the control up from the parent's bottom edge and raises Added when
 * done; Remove slides it back down and raises Removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

using Configs;

public class UICharacterSprite : dfControl {

	#region Constants 

	private const float TweenDuration = 0.5f;

	#endregion //Constants

	#region Classes 

	#region ActionBase 

	/// <summary>
	/// One queued step; ExecuteAction keeps calling Update on it each frame until IsCompleted turns
	/// true.
	/// </summary>
	private abstract class ActionBase {
		public ActionBase() {
			IsCompleted = false;
		}

		public abstract void Update();

		public bool IsCompleted { get; protected set; }
	}

	#endregion //ActionBase

	#region SpeechAction 

	private class SpeechAction : ActionBase {

		private UICharacterSprite character = null;

		private string text = null;
		private string[] animations = null;
		private int animationIndex = 0;

		private bool started = false;

		public SpeechAction(UICharacterSprite character, string text, string[] animations) {
			this.character = character;
			this.text = text;
			this.animations = animations;
		}

		public override void Update() {
			// The text is raised and the animation chain started only on the first Update; the
			// action then stays current until Continue is called.
			if (!started) {
				character.AddSpeech(text);
				started = true;
				StartNextAnimation();
			}
		}

		/// <summary>
		/// Called through ContinueSpeech; ignored before the action has started, so an early call
		/// cannot skip the speech.
		/// </summary>
		public void Continue() {
			if (started) {
				IsCompleted = true;
			}
		}

		private void StartNextAnimation() {
			if (animationIndex < animations.Length) {
				// Every animation except the last plays once and chains to the next through its
				// completion callback, and the last plays with loops 0 so it repeats: for a, b, c,
				// a and b play once each and c loops, while c's callback finds no next animation
				// and does nothing.
				var loops = animationIndex == animations.Length - 1 ? 0 : 1;
				character.PlayAnimation(animations[animationIndex], loops, StartNextAnimation);
				animationIndex++;
			}
		}
	}

	#endregion //SpeechAction

	#region AnimationAction 

	/// <summary>
	/// Ends when the animation reports completion. Loops 0 completes after the first pass and the
	/// animation keeps looping.
	/// </summary>
	private class AnimationAction : ActionBase {

		private UICharacterSprite character = null;
		private string name = null;
		private int loops = 0;
		private bool started = false;

		public AnimationAction(UICharacterSprite character, string name, int loops) {
			this.character = character;
			this.name = name;
			this.loops = loops;
		}

		public override void Update() {
			if (!started) {
				character.PlayAnimation(name, loops, OnAnimationCompleted);
				started = true;
			}
		}

		private void OnAnimationCompleted() {
			IsCompleted = true;
		}
	}

	#endregion //AnimationAction

	#region CallbackAction 

	private class CallbackAction : ActionBase {

		private System.Action callback = null;

		public CallbackAction(System.Action callback) {
			this.callback = callback;
		}

		public override void Update() {
			// Runs the callback and completes in the same Update, so the next action becomes
			// current at once and first updates on the following frame.
			callback();
			IsCompleted = true;
		}
	}

	#endregion //CallbackAction

	#endregion //Classes

	#region Fields 

	/// <summary>
	/// Caches Find results by name so each child sprite is looked up only once.
	/// </summary>
	private Dictionary<string, dfControl> spriteNameToSprite = new Dictionary<string, dfControl>();

	private Queue<ActionBase> actions = new Queue<ActionBase>();

	private UICharacterConfig config;

	private UICharacterAnimationConfig animationConfig;
	private float animationStartTime = 0f;
	private int animationFrameIndex = 0;
	/// <summary>
	/// 0 or less loops forever, 1 plays a single pass, and n above 1 plays n passes.
	/// </summary>
	private int animationLoops = 0;
	private System.Action animationCompleteCallback = null;

	private bool isRemoving = false;

	private ActionBase currentAction = null;

	#endregion //Fields

	#region Public methods 

	public void Setup(UICharacterConfig config) {
		this.config = config;

		var position = RelativePosition;
		// Moves the control to y equal to the parent's height, then tweens it back to where it
		// was, so it slides in from the bottom edge.
		RelativePosition = new Vector3(RelativePosition.x, Parent.Height);
		var parms = new TweenParms();
		parms = parms.Prop("RelativePosition", position).Ease(EaseType.EaseOutBack).OnComplete(OnAddAnimationCompleted);
		HOTween.To(this, TweenDuration, parms);
	}
		
	private void OnAddAnimationCompleted() {
		Added(this, System.EventArgs.Empty);
	}

	public void Remove() {
		// Guards against restarting the slide-out, so Removed is raised only once.
		if (isRemoving) {
			return;
		}
		isRemoving = true;

		var position = new Vector3(RelativePosition.x, Parent.Height);
		var parms = new TweenParms();
		parms = parms.Prop("RelativePosition", position).Ease(EaseType.EaseInBack).OnComplete(OnRemoveAnimationCompleted);
		HOTween.To(this, TweenDuration, parms);
	}

	private void OnRemoveAnimationCompleted() {
		Removed(this, System.EventArgs.Empty);
	}

	public override void Update() {
		// handle animation sequence
		{
			if (animationConfig != null) {
				// The scan renders each frame whose time has passed, several in one Update if
				// needed, and stops at the first frame still ahead, so frames are expected in
				// increasing Time order.
				animationStartTime += Time.deltaTime;
				int count = animationConfig.Frames.Count;
				for (int i = animationFrameIndex; i < count; i++) {
					UICharacterFrameConfig frameConfig = animationConfig.Frames[i];
					if (frameConfig.Time <= animationStartTime) {
						animationFrameIndex++;
						RenderFrame(frameConfig);
					} else {
						break;
					}
				}
				if (animationFrameIndex >= count) {
					// restart if needed (loop == 0 => infinite loop, loop > 1 => decrease)
					var loopsLeft = animationLoops > 1;
					if (animationLoops <= 0 || animationLoops > 1) {
						if (animationLoops > 1) {
							animationLoops -= 1;
						}
						animationStartTime = 0f;
						animationFrameIndex = 0;
					}

					// callback once, after the first pass of an endless loop or the last of several
					if (!loopsLeft && animationCompleteCallback != null) {
						var callback = animationCompleteCallback;
						animationCompleteCallback = null;
						callback();
					}
				}
			}
		}

		// handle actions
		{
			// Actions run after animation frames, so an action completed by an animation callback
			// is replaced in the same Update.
			ExecuteAction();
		}

		base.Update();
	}

	#endregion //Public methods

	#region Private methods 

	private void RenderFrame(UICharacterFrameConfig frameConfig) {
		{
			// Hidden names are applied before visible ones, so a name on both lists ends up
			// visible.
			IList<string> spritesToHide = frameConfig.HiddenSpriteNames;
			if (spritesToHide != null) {
				for (int i = 0; i < spritesToHide.Count; i++) {
					SetSpriteVisibility(spritesToHide[i], false);
				}
			}
		}
		{
			IList<string> spritesToShow = frameConfig.VisibleSpriteNames;
			if (spritesToShow != null) {
				for (int i = 0; i < spritesToShow.Count; i++) {
					SetSpriteVisibility(spritesToShow[i], true);
				}
			}
		}
	}

	private void SetSpriteVisibility(string name, bool isVisible) {
		if (!spriteNameToSprite.ContainsKey(name)) {
			spriteNameToSprite[name] = Find(name);
		}
		spriteNameToSprite[name].IsVisible = isVisible;
	}

	/// <summary>
	/// Restarts from the first frame and replaces any pending completion callback, which is then
	/// never called.
	/// </summary>
	private void PlayAnimation(string name, int loops, System.Action completeCallback) {
		animationConfig = GetAnimationConfig(name);
		animationStartTime = 0f;
		animationFrameIndex = 0;
		animationLoops = loops;
		animationCompleteCallback = completeCallback;
	}

	private void AddSpeech(string text) {
		SpeechAdded(this, new Events.EventArgs<string>(text));
	}

	private UICharacterAnimationConfig GetAnimationConfig(string name) {
		// Linear search by name; the first match wins, and an unknown name throws
		// ArgumentException.
		for (int i = 0; i < config.Animations.Count; i++) {
			if (config.Animations[i].Name == name) {
				return config.Animations[i];
			}
		}
		throw new System.ArgumentException("No animation with name: " + name);
	}

	public void ContinueSpeech() {
		// Only a speech action can be continued; during any other action the call has no effect.
		if (currentAction is SpeechAction) {
			(currentAction as SpeechAction).Continue();
		}
	}

	public void EnqueueSpeech(string text, string[] animations) {
		EnqueueAction(new SpeechAction(this, text, animations));
	}

	public void EnqueueAnimation(string name, int loops) {
		EnqueueAction(new AnimationAction(this, name, loops));
	}

	public void EnqueueCallback(System.Action callback) {
		EnqueueAction(new CallbackAction(callback));
	}

	private void EnqueueAction(ActionBase item) {
		actions.Enqueue(item);
	}

	/// <summary>
	/// Advances the current action, and once it reports completion makes the next queued action
	/// current, or null when the queue is empty; a newly current action first updates on the next
	/// frame.
	/// </summary>
	private void ExecuteAction() {
		if (currentAction != null) {
			currentAction.Update();
			if (!currentAction.IsCompleted) {
				return;
			}
		}
		currentAction = actions.Count > 0 ? actions.Dequeue() : null;
	}

	public event System.EventHandler Added;
	public event System.EventHandler Removed;

	public event System.EventHandler<Events.EventArgs<string>> SpeechAdded;

	public override void OnDestroy() {
		base.OnDestroy();
		// Releases the pending completion callback when the control is destroyed.
		animationCompleteCallback = null;
	}

	#endregion //Private methods
}
