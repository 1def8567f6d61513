/*
 * Sprite that steps its sprite name through a named list of frames at FrameRate frames per second,
 * wrapping to the first frame at the end. Animations are registered by name, started by
 * PlayAnimation, and can be aligned with another sprite's playback.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnimatedSprite : dfSprite {

	#region Fields 

	private Dictionary<string, string[]> nameToFrames = new Dictionary<string, string[]>();
	private string[] currentFrames;
	private int currentFrame;

	private string currentAnimation;

	private float frameTime;

	#endregion //Fields

	public UIAnimatedSprite() {
	}

	public override void Awake() {
		base.Awake();

		// When this value is negative, 1/FrameRate is negative and the frame advances on every
		// Update.
		FrameRate = Application.targetFrameRate;
	}

	#region Public methods 

	public void AddAnimation(string name, params string[] frameSpriteNames) {
		if (frameSpriteNames.Length == 0) {
			throw new System.ArgumentException("Frames list can't be null");
		}

		nameToFrames[name] = frameSpriteNames;
	}

	public void PlayAnimation(string name) {
		// An unknown name is ignored and leaves the current animation playing.
		if (nameToFrames.ContainsKey(name)) {
			currentAnimation = name;
			currentFrame = 0;
			frameTime = 0f;
			currentFrames = nameToFrames[name];
			SpriteName = currentFrames[currentFrame];
		}
	}

	public override void Update() {
		if (currentFrames != null) {
			frameTime += Time.deltaTime;

			// Leftover time is discarded on each step, so at most one frame advances per Update;
			// at 30 frames per second the threshold is about 0.033 seconds.
			if (frameTime >= 1f / FrameRate) {
				frameTime = 0f;
				if (++currentFrame >= currentFrames.Length) {
					currentFrame = 0;
				}
				SpriteName = currentFrames[currentFrame];
			}
		}
		base.Update();
	}

	public void SyncAnimation(UIAnimatedSprite sprite) {
		PlayAnimation(sprite.currentAnimation);
		currentFrame = sprite.currentFrame;
		frameTime = sprite.frameTime;
	}

	#endregion //Public methods

	#region Public properties 

	public float FrameRate { get; set; }

	#endregion //Public properties
}
