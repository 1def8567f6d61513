/*
 * Shows a hint as a word-wrapped text bubble that fades in, either centered on screen or pointing
 * at a screen rectangle with a tail sprite. It goes away after a delay or on a click. Each
 * constructor raises a shared static count, builds the control tree, then runs Setup. Setup sizes
 * and places the bubble, starts the fade-in, schedules auto-removal and subscribes to global
 * clicks. Remove starts the fade-out, and the view closes when that finishes.
 */
using System;
using Assets;
using Holoville.HOTween;
using UnityEngine;
using Sounds;

namespace UI
{
    [UILayoutAttribute("hint_bubble")]
    public class HintBubble : UIViewFx
    {
        #region Properties

        /// <summary>
        /// Raised in every constructor and lowered only in Remove.
        /// </summary>
        public static int ActiveHintBubbleCount { get; private set; }

        #endregion

        #region Constants

        /// <summary>
        /// Seconds from Setup until Remove is invoked automatically, counted from the start of the
        /// fade-in.
        /// </summary>
        private const float AutoRemoveDelay = 4;
        /// <summary>
        /// Length in seconds of both the fade-in and the fade-out opacity tweens.
        /// </summary>
        private const float TweenDuration = 0.7f;

        #endregion

        #region Fields

        /// <summary>
        /// Root panel found by name in Setup; every tween and HOTween.Kill call targets it.
        /// </summary>
        private dfControl hintBubble;
        /// <summary>
        /// Handle of the pending delayed Remove, kept so Remove and Dispose can cancel it.
        /// </summary>
        private int autoRemoveInvocationId;
        /// <summary>
        /// Set when the fade-in completes and cleared at the start of Remove, so clicks during
        /// either fade are ignored.
        /// </summary>
        private bool isReady;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeControl must run before Setup, because Setup looks up the child controls by
        /// name.
        /// </summary>
        public HintBubble(string text, Rect screenRect)
        {
            ActiveHintBubbleCount++;

            InitializeControl();
            Setup(text, screenRect);
        }

        /// <summary>
        /// A null control gives a centered bubble without a tail; otherwise the bubble points at
        /// the control's screen rectangle.
        /// </summary>
        public HintBubble(string text, dfControl control)
        {
            ActiveHintBubbleCount++;

            InitializeControl();

            if (control == null)
            {
                Setup(text, null);
            }
            else
            {
                Setup(text, control.GetScreenRect());
            }
        }

        /// <summary>
        /// Rect is a struct, so null binds to the dfControl overload and gives a centered, tailless
        /// bubble.
        /// </summary>
        public HintBubble(string text) : this(text, null)
        {
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every listed classification gets the same layout; any other value throws before anything
        /// is built.
        /// </summary>
        protected override void InitializeControl()
        {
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
                // Throw exception for unsupported assetclassification
                default:
                    throw new Exception("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
            }

        }

        /// <summary>
        /// Creates the panel, sliced background, tail and auto-height wrapping label, all
        /// non-interactive and at the origin; Setup later sizes and places them.
        /// </summary>
        private void __InitializeControl_Universal()
        {
            {
                dfPanel bubblePanel = UIManager.Instance.AddControl<dfPanel>();
                dfAtlas atlas = (Resources.Load("UI/UIAtlas") as GameObject).GetComponent<dfAtlas>();
                bubblePanel.Atlas = atlas;
                bubblePanel.AllowSignalEvents = false;
                bubblePanel.name = "hintBubble";
                bubblePanel.RelativePosition = new Vector3(0, 0, 0);
                {
                    dfSlicedSprite background = bubblePanel.AddControl<dfSlicedSprite>();
                    background.IsInteractive = false;
                    background.Atlas = atlas;
                    background.AllowSignalEvents = false;
                    background.name = "challengeHintBackground";
                    background.SpriteName = "hint-background";
                    background.RelativePosition = new Vector3(0, 0, 0);
                }
                {
                    dfSprite tail = bubblePanel.AddControl<dfSprite>();
                    tail.IsInteractive = false;
                    tail.Atlas = atlas;
                    tail.AllowSignalEvents = false;
                    tail.name = "challengeHintTail";
                    tail.SpriteName = "hint-tail";
                    tail.Pivot = dfPivotPoint.MiddleCenter;
                    tail.RelativePosition = new Vector3(0, 0, 0);
                    tail.transform.localScale = new Vector3(1f, -1f, 1f);
                }
                {
                    dfLabel label = bubblePanel.AddControl<dfLabel>();
                    label.IsInteractive = false;
                    label.Atlas = atlas;
                    dfFontBase font = (Resources.Load("UI/SpeechBubbleFont") as GameObject).GetComponent<dfFontBase>();
                    label.Font = font;
                    label.AllowSignalEvents = false;
                    label.AutoSize = false;
                    label.Color = new Color32((byte)0, (byte)0, (byte)0, (byte)0);
                    label.DisabledColor = new Color32((byte)0, (byte)0, (byte)0, (byte)0);
                    label.Outline = false;
                    label.OutlineSize = (int)2;
                    label.OutlineColor = new Color32((byte)255, (byte)93, (byte)150, (byte)255);
                    label.name = "challengeHintLabel";
                    label.AutoHeight = true;
                    label.WordWrap = true;
                    label.TextAlignment = TextAlignment.Center;
                    label.Padding = new RectOffset(15, 15, 15, 15);
                    label.RelativePosition = new Vector3(0, 0, 0);
                }
                Root = bubblePanel;
            }
        }

        private void Setup(string text, Rect? screenRect)
        {

            dfLabel label = Find<dfLabel>("challengeHintLabel");
            label.Text = text;
            // The new width is the square root of three times the label's area, so a 100 by 50
            // label (area 5000) becomes about 122 wide. The resulting size is then copied to the
            // panel and background.
            float labelAreaSize = label.Width * label.Height;

            //resize label width to be similar to height (making area a square)
            label.Width = Mathf.Sqrt(labelAreaSize * 3f);

            Vector2 size = label.Size;
            hintBubble = Find("hintBubble");
            // Starts transparent; the fade-in tween below raises opacity to 1.
            hintBubble.Opacity = 0;

            hintBubble.Size = size;
            Find("challengeHintBackground").Size = size;

            dfControl hintTail = Find("challengeHintTail");
            hintTail.IsVisible = screenRect != null;

            if (screenRect == null)
            {
                //center on screen
                hintBubble.RelativePosition = new Vector3(
                    (AssetClassificationUtil.ClassifiedScreenWidth - label.Width)/2,
                    (AssetClassificationUtil.ClassifiedScreenHeight - label.Height)/2);
            }
            else
            {
                float bubbleX;
                float bubbleY;
                float tailX;
                float tailY;

                Rect rect = screenRect.Value;

                // Target in the left half: the bubble extends right, with the tail one tail width
                // in. For a center x of 200 and a 40-wide tail, bubbleX is 160 and tailX is 40, so
                // the tail starts at x 200.
                if (rect.center.x < AssetClassificationUtil.ClassifiedScreenWidth / 2)
                {
                    bubbleX = rect.center.x - hintTail.Width;
                    tailX = hintTail.Width;
                }
                else
                {
                    // Target in the right half: the bubble extends left. With center x 800, label
                    // width 300 and tail width 40, bubbleX is 540 and tailX is 220, so the tail
                    // spans 760 to 800.
                    bubbleX = rect.center.x - label.Size.x + hintTail.Width;
                    tailX = label.Size.x - hintTail.Width*2;
                }

                // Targets centered within three label heights of the top get the bubble below
                // them; all others get it above. The tail is offset so part of it overlaps the
                // bubble and the rest reaches toward the target.
                if (rect.center.y < label.Height*3f)
                {
                    // place bubble under rect
                    bubbleY = rect.max.y + hintTail.Height*0.64f;
                    tailY = -hintTail.Height*0.64f;

                    hintTail.transform.localScale = Vector3.one;
                }
                else
                {
                    // place bubble over rect
                    bubbleY = rect.min.y - label.Size.y - hintTail.Height*0.36f;
                    tailY = label.Size.y - hintTail.Height*0.36f;

                    // The vertical flip makes the tail point downward; the case above uses normal
                    // scale instead.
                    hintTail.transform.localScale = new Vector3(1f, -1f, 1f);
                }

                hintTail.RelativePosition = new Vector3(tailX, tailY);
                hintBubble.RelativePosition = new Vector3(bubbleX, bubbleY);
            }

            // The fade-in's completion sets isReady, so clicks can close the bubble.
            TweenParms inTween =
                 new TweenParms().Prop("Opacity", 1)
                                 .OnComplete(OnInTweenCompleted);

            Holoville.HOTween.HOTween.To(hintBubble, TweenDuration, inTween);

            autoRemoveInvocationId = Utils.DelayedInvocation.Invoke(Remove, AutoRemoveDelay);
            // Once the bubble is ready, a click anywhere in the UI dismisses it; Dispose removes
            // this handler.
            UIView.Clicked += OnGlobalClicked;

            SoundManager.Instance.PlayFx("SoundFx/tutorial_arrow", false);
        }

        private void OnGlobalClicked(object sender, EventArgs args)
        {
            if (isReady)
            {
                Remove();
            }
        }

        protected override void OnClick(dfControl source)
        {
            if (isReady)
            {
                Remove();
            }
        }

        /// <summary>
        /// Stops the fade-in if it is still running, so the fade-out starts from the current
        /// opacity. Also cancels the timer, so a click followed by the timer does not fade out
        /// twice.
        /// </summary>
        private void Remove()
        {
            isReady = false;
            ActiveHintBubbleCount--;
            Holoville.HOTween.HOTween.Kill(hintBubble);
            Utils.DelayedInvocation.CancelInvoke(autoRemoveInvocationId);

            TweenParms outTween =
                 new TweenParms().Prop("Opacity", 0)
                                 .OnComplete(OnOutTweenCompleted);

            Holoville.HOTween.HOTween.To(hintBubble, TweenDuration, outTween);
        }

        private void OnInTweenCompleted()
        {
            isReady = true;
        }

        private void OnOutTweenCompleted()
        {
            Close();
        }

        /// <summary>
        /// Detaches the global click handler and stops the tween and timer so none of them acts on
        /// the panel after disposal.
        /// </summary>
        public override void Dispose()
        {
            UIView.Clicked -= OnGlobalClicked;

            Holoville.HOTween.HOTween.Kill(hintBubble);
            Utils.DelayedInvocation.CancelInvoke(autoRemoveInvocationId);

            base.Dispose();
        }

        #endregion
    }
}
