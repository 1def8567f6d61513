/*
 * Runs a completion effect made of a labelled CompletionEffectUI and a star-fall particle system
 * whose emission rate depends on superEffect. When the UI reports completion, it is disposed and
 * particle emission stops, and the next Update raises Completed once, guarded by isCompleted.
 * Setup must run before Pause or Unpause.
 */
using System;
using UnityEngine;

namespace Game.Gfx
{
	public class CompletionEffectAnimationController : AnimationControllerBase
	{
		private ParticleSystem particle;
		private CompletionEffectUI uiView;
		private bool isCompleted;

		public CompletionEffectAnimationController()
		{
		}

		public event EventHandler Completed;

		public void Setup(string labelText, bool superEffect)
		{
			uiView = new CompletionEffectUI(labelText, superEffect);
			uiView.Completed += OnUIViewComplete;
			int rate = superEffect ? App.AppQualityOptions.LargeStarFallParticleEmissionRate : App.AppQualityOptions.SmallStarFallParticleEmissionRate;
			particle = global::Gfx.GfxManager.Instance.CreateStarFallParticle(rate);
		}

		private void OnUIViewComplete(object source, EventArgs args)
		{
			uiView.Completed -= OnUIViewComplete;
			uiView.Dispose();
			uiView = null;
			if(particle != null)
				particle.enableEmission = false;
		}

		void Update()
		{
			// A null uiView is the completion signal. For this reason, an Update that runs before
			// Setup also raises Completed.
			if(!isCompleted && uiView == null)
			{
				if(Completed != null)
					Completed(this, EventArgs.Empty);
				isCompleted = true;
			}
		}

		public override void Pause()
		{
			particle.Pause();
			if(uiView != null)
				uiView.Pause();
		}

		public override void Unpause()
		{
			particle.Play();
			if(uiView != null)
				uiView.Unpause();
		}

		void OnDestroy()
		{
			if(uiView != null)
			{
				uiView.Completed -= OnUIViewComplete;
				uiView.Dispose();
				uiView = null;
			}
		}
	}
}
