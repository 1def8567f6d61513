/*
 * Binds a dfGUI button to one booster. Start looks up the icon, progress label and effect sprite,
 * and Setup relies on those lookups when it stores the booster, subscribes to its events and sets
 * the icon texture. Only activatable boosters make the button clickable; a click activates them,
 * and activation locks the button and shows the label and effect. Each booster update refreshes
 * the label of an activatable booster and turns the effect sprite.
 */
using Assets;
using Game.Boosters;
using Sounds;
using UnityEngine;

public class BoosterButton : dfButton {
	
	/// <summary>
	/// Transform.Rotate applies this once per booster update, so the effect turns 7 degrees about z
	/// per update, not per second.
	/// </summary>
	private static readonly Vector3 EffectRotationSpeed = new Vector3(0f, 0f, 7f);
	
	private ActivatableBoosterBase activatableBooster;
	private dfTextureSprite icon;
	private dfLabel boosterProgressLabel;
	
	private dfSprite boosterEffectSprite;
	
	public BoosterButton() {
	}
	
	public override void Start() {
		base.Start();
		icon = this.Find<dfTextureSprite>("boosterIcon");
		boosterProgressLabel = this.Find<dfLabel>("boosterProgressLabel");
		boosterEffectSprite = this.Find<dfSprite>("boosterEffectSprite");
	}
	
	public void HandleClick() {
		if (activatableBooster != null) {
			activatableBooster.Activate();
		}
	}
	
	public void Setup(BoosterBase booster) {
		Booster = booster;
		booster.Updated += OnUpdated;
		activatableBooster = booster as ActivatableBoosterBase;
		IsInteractive = activatableBooster != null;
		icon.Texture = ResourceCache.GetAsset(booster.Config.IconTextureId) as Texture;
		// Passive boosters show the effect sprite from setup on, while activatable ones show it
		// only once OnActivated runs.
		if (activatableBooster != null)
			activatableBooster.Activated += OnActivated;
		else {
			
			boosterEffectSprite.IsVisible = true;
		}
	}
	
	private void OnActivated(object sender, System.EventArgs args) {
		SoundManager.Instance.PlayFx("SoundFx/booster_activated");
		
		IsInteractive = false;
		boosterProgressLabel.IsVisible = true;
		boosterProgressLabel.Text = activatableBooster.Label;
		
		boosterEffectSprite.IsVisible = true;
	}
	
	private void OnUpdated(object sender, System.EventArgs args) {
		if (activatableBooster != null) {
			boosterProgressLabel.Text = activatableBooster.Label;
		}
		boosterEffectSprite.transform.Rotate(EffectRotationSpeed);
	}
	
	public BoosterBase Booster { get; private set; }
}
