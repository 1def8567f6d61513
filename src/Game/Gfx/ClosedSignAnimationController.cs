/*
 * Drops the closed sign into place with a bouncing tween. Start lifts the sign 160 units above its
 * placed position, shrinks its shadow child to zero scale, and tweens the sign back down and the
 * shadow up to full scale over 1.7 seconds. Pause and Unpause pause and resume the two HOTween
 * tweeners.
 */
using Holoville.HOTween;
using UnityEngine;

namespace Game.Gfx
{
	public class ClosedSignAnimationController : AnimationControllerBase
	{
		private const float TweenDuration = 1.7f;
		private static readonly Vector3 SignOffset = new Vector3(0f, 160f, 0f);
		private Tweener signTween;
		private Tweener shadowTween;

		public ClosedSignAnimationController()
		{
		}

		void Start()
		{
			Transform signTransform = this.gameObject.transform;
			Transform shadowTransform = signTransform.Find("Closed_Sign_Shadow");
			shadowTransform.localScale = Vector3.zero;
			// Unparenting the shadow stops it from following the sign's offset and fall, so it
			// only grows where it was placed.
			shadowTransform.parent = null;
			Vector3 signPosition = signTransform.position;
			signTransform.position += SignOffset;
			TweenParms tp = new TweenParms().Prop("position", signPosition).Ease(EaseType.EaseOutBounce);
			signTween = Holoville.HOTween.HOTween.To(signTransform, TweenDuration, tp);
			tp = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBounce);
			shadowTween = Holoville.HOTween.HOTween.To(shadowTransform, TweenDuration, tp);
		}

		public override void Pause()
		{
			signTween.Pause();
			shadowTween.Pause();
		}

		public override void Unpause()
		{
			signTween.Play();
			shadowTween.Play();
		}
	}
}
