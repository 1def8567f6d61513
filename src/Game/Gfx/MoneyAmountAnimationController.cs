/*
 * Shows a pooled 3D label with a money amount and floats it 22 units up over 0.6 s with an
 * overshooting ease. It then holds for 0.3 s, releases the label and destroys this component.
 * Setup must run before Pause or Unpause, which act on the sequence it creates. DisposeResources
 * runs both on completion and from OnDestroy, and nulling its fields makes the second run do
 * nothing.
 */
using Holoville.HOTween;
using UnityEngine;

namespace Game.Gfx
{
    /// <summary>
    /// Money Amount animation controller.
    /// It animates a label that shows an amount of money.
    /// The label moves upwards, stays for a moment and then disappears. It plays only once.
    /// This uses Label3D to show a label, therefore you can perceive it with 3D view.
    /// </summary>
    public class MoneyAmountAnimationController : AnimationControllerBase
    {
        #region Consts
        private const float MoneyEarnedDuration = 0.6f;
        private const float MoneyEarnedPauseDuration = 0.3f;
        
        private readonly Vector3 MoneyEarnedOffset = new Vector3(0, 22, 0);
        #endregion

        #region Member
        private GameObject go;
        private Sequence sequence;
        #endregion

        #region Construction and destruction
        public MoneyAmountAnimationController()
        {
        }
        #endregion

        #region Public member
        public void Setup(int amount, Vector3 position)
        {
            go = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Props/Label3D");
            Transform goTransform = go.transform;
            goTransform.position = position;
            goTransform.localScale = Vector3.one * 0.5f;
            // Turns the label toward the main camera, using its own up as the world-up hint.
            goTransform.LookAt(Camera.main.transform, goTransform.up);
            Label3D.Setup(go, amount.ToString(), null, TextAlignment.Center, TextAnchor.LowerCenter);

            // Example: a start at (10, 0, 5) ends at (10, 22, 5).
            Vector3 destination = position + MoneyEarnedOffset;

            var seqParms = new SequenceParms()
                    .OnComplete(OnSequenceCompleted)
                    .AutoKill(true);

            // The whole run is 0.6 + 0.3 = 0.9 s before OnSequenceCompleted fires.
            sequence = new Sequence(seqParms);
            var trans = new TweenParms()
                        .Prop("position", destination)
                        .Ease(EaseType.EaseOutBack);

            sequence.Append(HOTween.To(goTransform, MoneyEarnedDuration, trans));
            sequence.AppendInterval(MoneyEarnedPauseDuration);
            sequence.Play();
        }
        #endregion

        #region Private member
        private void OnSequenceCompleted()
        {
            DisposeResources();
            // Destroy leads to OnDestroy, which calls DisposeResources again; the null checks skip
            // the label already released and the sequence already killed.
            Destroy(this);
        }

        private void DisposeResources()
        {
            if (go != null)
            {
                Assets.ResourceCache.ReleaseGameObjectInstance(go);
                go = null;
            }

            if (sequence != null)
            {
                sequence.Kill();
                sequence = null;
            }
        }

        private void OnDestroy()
        {
            DisposeResources();
        }
        #endregion

        #region overrides AnimationControllerBase
        public override void Pause()
        {
            sequence.Pause();
        }
        public override void Unpause()
        {
            sequence.Play();
        }
        #endregion
    }
}
