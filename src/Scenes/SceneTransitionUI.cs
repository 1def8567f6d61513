/*
 * Builds the loading screen's controls in code: a full-screen panel with a tiled background, a
 * spinning snowflake, a localized loading label and two footprint templates. Setup starts an
 * endless snowflake rotation and a six-second linear tween of FootPrintProgress from 0 to 1. Each
 * time progress passes the next threshold, the setter clones the two templates in turn and places
 * each clone further right, fading it in and out. Every tween is kept in one list so Dispose can
 * kill them all before the base view is disposed. InitializeControl must run before Setup because
 * Setup reads the sprites' widths.
 */
using System.Collections.Generic;
using Assets;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Localization;
using UI;
using UnityEngine;

namespace Scenes
{
	[UILayout("transition_ui")]
	public class SceneTransitionUI : UIView
	{
		#region Foot prints

		/// <summary>
		/// Progress is written by the tween; index counts the prints placed; count and step are set
		/// in Setup; odd picks which template is cloned next.
		/// </summary>
		float footPrintProgress    = 0;
		float footPrintsIndex      = 0;
		float footPrintsCount      = 0;
		float footPrintsStep       = 0;
		bool  footPrintOdd         = false;
		
		public float FootPrintProgress
		{
			get { return footPrintProgress;  }
			set
			{			
				footPrintProgress = value;
				// Thresholds are index / count, for example 0, 1/16, 2/16 with a count of 16. One
				// set adds at most one print, even if progress has passed several thresholds.
				if (footPrintProgress >= footPrintsIndex / footPrintsCount)
				{
					dfControl footPrintCopy;
					Vector3 footPrintPosition;
					if (footPrintOdd) 
					{
						footPrintCopy = Object.Instantiate(footPrint_1) as dfControl;
						footPrintPosition = footPrint_1.RelativePosition;
					} 
					else 
					{
						footPrintCopy = Object.Instantiate(footPrint_0) as dfControl;
						footPrintPosition = footPrint_0.RelativePosition;
					}

					footPrintCopy.Opacity = 0;
					transitionUI.AddControl(footPrintCopy);

					// The clone keeps its template's y but gets x = index * step; with a step of
					// 70.4, print 3 lands at 211.2 before jitter.
					footPrintPosition.x = footPrintsIndex * footPrintsStep;
					// Vector3.one shifts x, y and z by the same random amount in [0, step/3], up
					// to about 23.5 for a step of 70.4.
					footPrintPosition += Vector3.one * Random.value * footPrintsStep / 3.0f;
					footPrintCopy.RelativePosition = footPrintPosition;

					footPrintOdd = !footPrintOdd;
				
					// Each print fades in over 0.3 s, then waits one second and fades out over
					// four; the sequence is kept so Dispose can kill it.
					Sequence sequence = new Sequence(new SequenceParms());
					TweenParms appearParms = new TweenParms()
						.Prop("Opacity", 1);

					TweenParms disppearParms = new TweenParms()
						.Prop("Opacity", 0)
						.Delay(1.0f);

					sequence.Append(HOTween.To(footPrintCopy, 0.3f, appearParms));
					sequence.Append(HOTween.To(footPrintCopy, 4.0f, disppearParms));
					sequence.Play();
					tweeners.Add(sequence);

					footPrintsIndex++;
				}
			}
		}

		#endregion

		private dfPanel transitionUI;
		private dfTiledSprite backgroundSprite;
		private dfSprite snowFlakeSprite;
		private dfSprite footPrint_0;
		private dfSprite footPrint_1;

		/// <summary>
		/// Every tween and sequence this view starts, so Dispose can kill them all.
		/// </summary>
		private IList<ABSTweenComponent> tweeners = new List<ABSTweenComponent>();

		public SceneTransitionUI()
		{
			InitializeControl ();
			Setup ();
		}

		private void Setup()
		{
			// Rotation toward 180 degrees about the view axis, looped int.MaxValue times at two
			// seconds each, so it keeps spinning until killed.
			PlugQuaternion snowFlakeRotation = new PlugQuaternion( Quaternion.AngleAxis(180,Vector3.forward) , EaseType.Linear, false );

			TweenParms snowFlakeRotTweenParms = new TweenParms()
				.Prop("localRotation", snowFlakeRotation)
				.Loops(int.MaxValue);
			
			tweeners.Add(HOTween.To(snowFlakeSprite.transform, 2.0f, snowFlakeRotTweenParms ));

			TweenParms footPrintsTweenParms = new TweenParms()
			                                      .Prop("FootPrintProgress", 1)
			                                      .Ease(EaseType.Linear);
			
			// HOTween finds FootPrintProgress by name, and each update runs the setter above that
			// spawns prints.
			tweeners.Add(HOTween.To(this, 6.0f, footPrintsTweenParms));

			// Example: a background 1024 wide and a print 64 wide give a count of 16 and a step of
			// 70.4, leaving a 10% gap between prints.
			footPrintsCount = backgroundSprite.Width / footPrint_0.Width;
			footPrintsStep = footPrint_0.Width * 1.1f;
		}

		/// <summary>
		/// Kills every tween, including footprint sequences, before the base view's disposal.
		/// </summary>
		public override void Dispose()
		{
			for (int i = 0; i < tweeners.Count; ++i)
			{
				tweeners[i].Kill();
			}

			base.Dispose();
		}

		protected override void InitializeControl ()
		{
			// Each listed classification uses the same universal layout; any other value throws.
			switch (AssetClassificationUtil.Current)
			{
			case AssetClassification.Phone 		: __InitializeControl_Universal(); break;
			case AssetClassification.Phone2x 	: __InitializeControl_Universal(); break;
			case AssetClassification.PhoneWide 	: __InitializeControl_Universal(); break;
			case AssetClassification.PhoneWide2x: __InitializeControl_Universal(); break;
			case AssetClassification.Pad 		: __InitializeControl_Universal(); break;
			case AssetClassification.Pad2x 		: __InitializeControl_Universal(); break;

			default: throw new System.Exception("Current AssetClassification is not supported:" + AssetClassificationUtil.Current);
			}
		}

		private void __InitializeControl_Universal()
		{
			dfPanel rootSceneTransitionUI = UIManager.Instance.AddControl<dfPanel>();
			transitionUI = rootSceneTransitionUI;
			GameObject UIAtlas                          = Resources.Load("UI/UIAtlas") as GameObject;
			rootSceneTransitionUI.Atlas = UIAtlas.GetComponent<dfAtlas>();
			rootSceneTransitionUI.AllowSignalEvents     = false;
			rootSceneTransitionUI.Width                 = AssetClassificationUtil.ClassifiedScreenWidth * 100.0f / 100.0f ;
			rootSceneTransitionUI.Height                = AssetClassificationUtil.ClassifiedScreenHeight * 100.0f / 100.0f ;
			rootSceneTransitionUI.RelativePosition      = new Vector3(0.0f,0.0f,0.0f);

			dfTiledSprite transitionTile = rootSceneTransitionUI.AddControl<dfTiledSprite>();
			this.backgroundSprite = transitionTile;
			GameObject TransitionTileAtlas              = Resources.Load("UI/TransitionTileAtlas") as GameObject;
			transitionTile.Atlas = TransitionTileAtlas.GetComponent<dfAtlas>();
			transitionTile.AllowSignalEvents = false;
			transitionTile.SpriteName                   = "tile";
			transitionTile.Width                        = rootSceneTransitionUI.Width * 100.0f / 100.0f ;
			transitionTile.Height                       = rootSceneTransitionUI.Height * 100.0f / 100.0f ;
			transitionTile.RelativePosition             = new Vector3(0.0f,0.0f,0.0f);

			dfSprite snowFlake = rootSceneTransitionUI.AddControl<dfSprite>();
			snowFlakeSprite = snowFlake;
			snowFlake.IsInteractive = false;
			GameObject TransitionAtlas                  = Resources.Load("UI/TransitionAtlas") as GameObject;
			snowFlake.Atlas = TransitionAtlas.GetComponent<dfAtlas>();
			snowFlake.AllowSignalEvents                 = false;
			snowFlake.SpriteName                        = "snow-flake";
			snowFlake.Pivot                             = dfPivotPoint.MiddleCenter;
			// Centres the snowflake horizontally, a seventh of the background height from the top;
			// with a height of 768 that is about 109.7.
			snowFlake.RelativePosition                  = new Vector3((rootSceneTransitionUI.Width - snowFlake.Width) / (float)2 ,((float)backgroundSprite.Height/(float)7),0.0f);

			dfLabel label = rootSceneTransitionUI.AddControl<dfLabel>();
			label.IsInteractive = false;
			label.Atlas = UIAtlas.GetComponent<dfAtlas>();
			GameObject fontPrefab = Resources.Load("UI/WalibiHolland-32") as GameObject;
			label.Font = fontPrefab.GetComponent<dfFontBase>();
			label.AllowSignalEvents                     = false;
			label.AutoSize                              = true;
			label.Color                                 = new Color32((byte)255,(byte)246,(byte)110,(byte)255);
			label.DisabledColor                         = new Color32((byte)255,(byte)246,(byte)110,(byte)255);
			label.Outline                               = true;
			label.OutlineSize                           = 2;
			label.OutlineColor                          = new Color32((byte)255,(byte)93,(byte)150,(byte)255);
			label.name                                  = "loadingLabel";
			label.Text 			                        = LocalizationManager.Instance.GetString("LOADING");
			// Centres the label horizontally, with the same one-seventh margin above the bottom
			// edge.
			label.RelativePosition                      = new Vector3((rootSceneTransitionUI.Width - label.Width) / (float)2 ,
			                                                          rootSceneTransitionUI.Height - label.Height - ((float)backgroundSprite.Height/(float)7),0.0f);

			dfSprite footPrint_0_Sprite = rootSceneTransitionUI.AddControl<dfSprite>();
			this.footPrint_0 = footPrint_0_Sprite;
			footPrint_0_Sprite.IsInteractive = false;
			footPrint_0_Sprite.Atlas = TransitionAtlas.GetComponent<dfAtlas>();
			footPrint_0_Sprite.AllowSignalEvents        = false;
			footPrint_0_Sprite.SpriteName               = "foot-print";
			// The templates start off the left edge; clones replace x, so only their y offsets, 30
			// above and 30 below centre, carry over to the prints.
			footPrint_0_Sprite.RelativePosition         = new Vector3(-128.0f, (rootSceneTransitionUI.Height - footPrint_0_Sprite.Height) / (float)2 - 30.0f,0.0f);

			dfSprite footPrint_1_Sprite = rootSceneTransitionUI.AddControl<dfSprite>();
			this.footPrint_1 = footPrint_1_Sprite;
			footPrint_1_Sprite.IsInteractive = false;
			footPrint_1_Sprite.Atlas = TransitionAtlas.GetComponent<dfAtlas>();
			footPrint_1_Sprite.AllowSignalEvents        = false;
			footPrint_1_Sprite.SpriteName               = "foot-print";
			footPrint_1_Sprite.RelativePosition         = new Vector3(-70.0f, (rootSceneTransitionUI.Height - footPrint_1_Sprite.Height) / (float)2 + 30.0f,0.0f);

			// SceneTransition fades and raises this Root, so it must be set before the constructor
			// returns.
			this.Root = rootSceneTransitionUI;
		}
	}
}
