/*
 * Plays a full-screen, non-interactive completion banner: a label slides into its designed spot,
 * pulses, holds and slides back out, while an optional rainbow sprite makes the same trip and
 * rocks side to side. The constructor builds the controls through InitializeControl before it
 * starts any tween. Every tween goes into one list that Pause, Unpause and Dispose walk. Only the
 * label sequence ends the effect, by hiding both controls and raising Completed.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using System;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using Game.Core;
using Assets;

namespace Game.Gfx
{
    [UILayout("completion_effect_ui")]
    public class CompletionEffectUI : UIView, IPausable
    {
        /// <summary>
        /// The rainbow rocks between -TiltAngle and +TiltAngle degrees about z, which is a 4-degree
        /// swing for 2.0.
        /// </summary>
        private const float TiltAngle = 2.0f;

        /// <summary>
        /// Holds the label sequence and, when the rainbow is shown, the rainbow's sequence and its
        /// endless tilt tweener.
        /// </summary>
        private IList<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        /// <summary>
        /// Invoked directly by OnTweenCompleted.
        /// </summary>
        private EventHandler completed;
        
        #region Construction and Destruction
        public CompletionEffectUI(string labelText, bool showRainbow)
        {
            // Must come first: the Move methods look up messageLabel and rainbowSprite, which
            // InitializeControl creates hidden.
            this.InitializeControl();
            
            MoveLabelIn(labelText);
            if (showRainbow)
            {
                MoveRainbowIn();
            }
        }
        #endregion
        
        #region IPausable implementation
        public void Pause()
        {
            for (int index = 0; index < tweens.Count; index++)
            {
                ABSTweenComponent tween = tweens[index];
                tween.Pause();
            }
        }
        public void Unpause()
        {
            for (int index = 0; index < tweens.Count; index++)
            {
                ABSTweenComponent tween = tweens[index];
                tween.Play();
            }
        }
        #endregion
        #region EventHandler Handler
        public event EventHandler Completed
        {
            add { completed += value; }
            remove { completed -= value; }
        }
        #endregion
        #region private member
        private void MoveLabelIn(string labelText)
        {
            dfLabel label = Find<dfLabel>("messageLabel");
            label.Text = labelText;
            
            // The designed spot is the target. The start keeps x and z but sets y to -2 × Height,
            // so a 40-high label starts at y = -80.
            Vector3 centerPosition = label.RelativePosition;
            Vector3 lowerPosition = new Vector3(centerPosition.x, -label.Height * 2, centerPosition.z);
            
            label.RelativePosition = lowerPosition;
            // Shown only after it moves to the start spot, so it never appears at rest first.
            label.IsVisible = true;
            
            // This OnComplete ends the whole effect; the steps below add up to 0.8 + 0.3 + 0.3 +
            // 0.8 + 0.8 = 3.0 s.
            Sequence seq = new Sequence(new SequenceParms()
                                                        .OnComplete(OnTweenCompleted));
            TweenParms trans1 = new TweenParms()
                                                        .Prop("RelativePosition", centerPosition)
                                                        .Ease(EaseType.EaseOutBack);
            TweenParms trans2 = new TweenParms()
                                                        .Prop("RelativePosition", lowerPosition)
                                                        .Ease(EaseType.EaseInBack);
            TweenParms transScaleIn = new TweenParms()
                                                        .Prop("localScale", Vector3.one * 1.2f)
                                                        .Ease(EaseType.EaseOutSine);
            TweenParms transScaleOut = new TweenParms()
                                                        .Prop("localScale", Vector3.one)
                                                        .Ease(EaseType.EaseInSine);
            
            // Slide in with overshoot, pulse the transform to 1.2 and back to exactly Vector3.one,
            // hold 0.8 s, then slide back out to the start spot.
            seq.Append(HOTween.To(label, 0.8f, trans1));
            seq.Append(HOTween.To(label.transform, 0.3f, transScaleIn));
            seq.Append(HOTween.To(label.transform, 0.3f, transScaleOut));
            seq.AppendInterval(0.8f);
            seq.Append(HOTween.To(label, 0.8f, trans2));
            
            seq.Play();
            tweens.Add(seq);
        }
        
        private void MoveRainbowIn()
        {
            dfControl rainbow = this.Find("rainbowSprite");
            
            Vector3 centerPosition = rainbow.RelativePosition;
            // Same scheme with y = -1.2 × Height; the layout's height of 128 gives y = -153.6.
            Vector3 lowerPosition = new Vector3(centerPosition.x, -rainbow.Height * 1.2f, centerPosition.z);
            
            rainbow.RelativePosition = lowerPosition;
            rainbow.IsVisible = true;
            
            // No OnComplete here: its 0.8 + 1.4 + 0.8 = 3.0 s matches the label sequence, whose
            // end hides the rainbow too.
            Sequence seq = new Sequence();
            TweenParms trans1 = new TweenParms()
                                                .Prop("RelativePosition", centerPosition)
                                                .Ease(EaseType.EaseOutBack);
            TweenParms trans2 = new TweenParms()
                                                .Prop("RelativePosition", lowerPosition)
                                                .Ease(EaseType.EaseInBack);
            
            seq.Append(HOTween.To(rainbow, 0.8f, trans1));
            seq.AppendInterval(1.4f);
            seq.Append(HOTween.To(rainbow, 0.8f, trans2));
            
            seq.Play();
            tweens.Add(seq);
            
            // Start tilt tween
            rainbow.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -TiltAngle);
            // Rotation is set to -TiltAngle first, so the first 0.6 s leg swings to +TiltAngle and
            // Yoyo brings it back.
            Quaternion end = Quaternion.AngleAxis(TiltAngle, Vector3.forward);
            
            PlugQuaternion tiltQuaternion = new PlugQuaternion(end, EaseType.EaseInOutSine, false);
            // int.MaxValue loops keep it rocking for the life of the view; Dispose kills it.
            TweenParms tiltTweenParams = new TweenParms()
                                                    .Prop("localRotation", tiltQuaternion)
                                                    .Loops(int.MaxValue, LoopType.Yoyo);
            Tweener tween = HOTween.To(rainbow.transform, 0.6f, tiltTweenParams);
            
            tweens.Add(tween);
        }
        
        private void OnTweenCompleted()
        {
            Find("messageLabel").IsVisible = Find("rainbowSprite").IsVisible = false;
            
            // Raises Completed with this view as sender, once the label sequence's 3.0 s have
            // played.
            completed(this, EventArgs.Empty);
        }
        #endregion

        public override void Dispose ()
        {
            // Kills every tween, including the looping tilt, before the base disposal.
            for (int index = 0; index < tweens.Count; index++)
            {
                ABSTweenComponent tween = tweens[index];
                tween.Kill();
            }
            
            base.Dispose ();
        }

        /// <summary>
        /// Initialize this UI.
        /// </summary>
        protected override void InitializeControl()
        {

            // All six classifications listed share one layout; any other value throws.
            switch (AssetClassificationUtil.Current)
            {
                case AssetClassification.Phone :
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.Phone2x :
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.PhoneWide :
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.PhoneWide2x :
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.Pad :
                    __InitializeControl_Universal();
                    break;
                case AssetClassification.Pad2x :
                    __InitializeControl_Universal();
                    break;
                default :
                    throw new Exception("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
            }
        }


        /// <summary>
        /// Builds a full-screen panel holding the rainbow sprite and the message label, both hidden
        /// and non-interactive, and makes the panel the Root.
        /// </summary>
        private void __InitializeControl_Universal()
        {



        // CompletionEffectUI
        dfPanel completionEffectUI = UIManager.Instance.AddControl<dfPanel>();
        completionEffectUI.IsInteractive = false;

        dfAtlas completionEffectUIAtlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
        completionEffectUI.Atlas = completionEffectUIAtlas;
        completionEffectUI.AllowSignalEvents = false;
        completionEffectUI.name = "goalCompletedUI";
        // Multiplying by 100 and then dividing by 100 leaves the size as it is: a width of 320
        // stays 320.
        completionEffectUI.Width = (AssetClassificationUtil.ClassifiedScreenWidth * 100) / 100;
        completionEffectUI.Height = (AssetClassificationUtil.ClassifiedScreenHeight * 100) / 100;
        completionEffectUI.RelativePosition = new Vector3(0, 0, 0);

        // Rainbow
        dfSlicedSprite rainbow = completionEffectUI.AddControl<dfSlicedSprite>();
        rainbow.IsInteractive = false;

        rainbow.Atlas = completionEffectUIAtlas;
        rainbow.AllowSignalEvents = false;
        rainbow.name = "rainbowSprite";
        rainbow.SpriteName = "background-4";
        rainbow.Height = 128f;
        rainbow.Pivot = dfPivotPoint.MiddleCenter;
        rainbow.IsVisible = false;
        // Subtracting -40 twice adds 80: a 320-wide panel gives a 400-wide rainbow, and x = -40
        // makes it overhang by 40 on each side.
        rainbow.Width = (completionEffectUI.Width - -40) - -40;
        rainbow.RelativePosition = new Vector3(-40, 122, 0);

        // MessageLabel
        dfLabel messageLabel = completionEffectUI.AddControl<dfLabel>();
        messageLabel.IsInteractive = false;

        messageLabel.Atlas = completionEffectUIAtlas;
        dfFontBase messageLabelFont = (Resources.Load("UI/IxdadorHolland-38") as GameObject).GetComponent<dfFontBase>();
        messageLabel.Font = messageLabelFont;
        messageLabel.AllowSignalEvents = false;
        messageLabel.AutoSize = false;
        messageLabel.Color = new Color32(255, 246, 110, 255);
        messageLabel.DisabledColor = new Color32(255, 246, 110, 255);
        messageLabel.Outline = true;
        messageLabel.OutlineSize = 2;
        messageLabel.OutlineColor = new Color32(255, 93, 150, 255);

        messageLabel.name = "messageLabel";
        // AutoSize is off and AutoHeight is on, so the width stays the panel's while the height
        // follows the text; MoveLabelIn reads that height to place the start spot.
        messageLabel.AutoHeight = true;
        messageLabel.TextAlignment = UnityEngine.TextAlignment.Center;
        messageLabel.Pivot = dfPivotPoint.MiddleCenter;
            messageLabel.IsVisible = false;
            messageLabel.Width = completionEffectUI.Width;
            messageLabel.RelativePosition = new Vector3(0, 170, 0);

            this.Root = completionEffectUI;
    }
    }
}
