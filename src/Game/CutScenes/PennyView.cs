/*
 * Drives the Penny character used by the cut-scenes. Setup builds the model, collider and
 * animations from the character config. Each Update flaps the beak while a talk countdown runs. It
 * also advances a small state machine. In the Moving state, Penny follows the found path and
 * raises WalkingCompleted at the end. GiveItem plays an animation and, after one second, attaches
 * a present to her right wrist and scales it in; once the scale-in ends she is HoldingItem. A
 * press while holding hides the present with a particle burst and raises ItemGave half a second
 * later.
 */
using System;

using UnityEngine;
using Utils;
using Holoville.HOTween;
using Characters;
using Game.Characters;
using Configs;

using Pathfinding;

using Assets;
using App;
using Gfx;
using Sounds;

namespace Game.CutScenes
{
	public class PennyView : PenguinCharacterView
	{
		// ------------------------------------------------------------------
		// public
		
		public event EventHandler WalkingCompleted;	
		public event EventHandler ItemGave;		

		// ------------------------------------------------------------------
		// private

		private CharacterLogic logic;
		/// <summary>
		/// Instance attached to the wrist by ShowPresent; UpdateHoldingItem hides it when Penny is
		/// pressed.
		/// </summary>
		private GameObject present;
		/// <summary>
		/// Asset id stored by GiveItem for the delayed ShowPresent call.
		/// </summary>
		private string itemPropAssetId;
		/// <summary>
		/// Only Moving and HoldingItem do work in Update; GivingItem and GaveItem are waiting
		/// states.
		/// </summary>
		private PennyState state = PennyState.Undefined;			
		
		// talk state count
		private int talkStateCount = 0;


		// ------------------------------------------------------------------
		// public
		
		public PennyView()
		{
		}
		
		public override void Setup()
		{
			var characterConfig = ConfigFactory.Instance.GetConfig<CharacterConfig>("Configs/Characters/penny");
			
			// create main model
			var mainModel = PropUtil.Create(characterConfig.MainModelId, gameObject.transform, true);
			// The name must stay MainModel, because ShowPresent finds the wrist bone by a path
			// that starts with it.
			mainModel.name = "MainModel";
			GameObjectUtil.SetLayerRecursively(gameObject, "LightAffected");
			
			var collider = gameObject.AddComponent<CapsuleCollider>();
			collider.center = new Vector3(0, 20, 0);
			collider.radius = 20;
			collider.height = 60;
			// Direction 1 aligns the capsule with the Y axis, so it stands upright around the body
			// from 20 units below to 20 above its centre.
			collider.direction = 1;
			
			var animation = mainModel.AddComponent<Animation>();
			AnimationUtil.AddAnimationClip(animation, characterConfig.AnimationIds);
			mainModel.AddComponent<AnimationEventListener>();
			
			Setup(false);
		}


		public void Talk()
		{
			// Counts Update calls: 50 calls give five open-and-closed beak cycles.
			talkStateCount = 50;
			
			// make sure beak state can change now
			animationControlsBeak = false;
		}
		
		protected override void Update()
		{
			// The beak check is the value before decrementing: talkStateCount % 10 > 4 opens it.
			// With counts from 50 down, 50 is closed, 49 to 45 are open, 44 to 40 are closed, and
			// so on. After the last call the beak is forced closed.
			base.Update();

			// talk state evaluation
			if (talkStateCount > 0)
			{
				// beak state
				SetBeakState(talkStateCount % 10 > 4 ? BeakState.Open : BeakState.Closed);
								
				// count down
				if ((--talkStateCount) <= 0)
				{
					// reset beak state as animation may have changed it for the time talking
					SetBeakState(BeakState.Closed);
				}
			}				
			
			if (state == PennyState.Moving)
			{
				UpdateWalking();
			}
			else if (state == PennyState.HoldingItem)
			{
				UpdateHoldingItem();
			}
		}
		
		
		public void MoveTo(Vector3 position, Vector3? rotation)
		{
			// Penny only starts moving once the path is ready; the rotation argument plays no part
			// here.
			FindPathToTarget(position);
			state = PennyState.Moving;
			PlayAnimation("customer_walk");
		}
		
		
		private void UpdateWalking()
		{
			// Penny waits in place until path finding has produced a path.
			if (!IsPathReady)
			{
				return;
			}
				
			var position = GetCurPathPoint();
			if (position != null)
			{
				// Snaps to the current path point each frame and faces the next one, so the
				// walking speed comes from how the path points advance.
				goTransform.position = (Vector3)position;
				
				var lookAtPosition = GetNextPathPoint();
				if (lookAtPosition != null)
				{
					goTransform.LookAt((Vector3)lookAtPosition);
				}
				
				CustomerView.UpdateWalkingSfx();
			}				
		
			// When this reports the end of the path, Penny switches to the standing animation and
			// listeners get WalkingCompleted.
			if (MoveToNextPathPoint())
			{
				PlayAnimation("customer_standing");
				
				if (WalkingCompleted != null)
				{
					WalkingCompleted(this, EventArgs.Empty);
				}
			}
		}
		
		
		// ------------------------------------------------------------------
		// GiveItem
		
		public void GiveItem(string itemPropAssetId)
		{
			this.itemPropAssetId = itemPropAssetId;
			// GivingItem has no Update branch, so Penny ignores presses until the present has
			// finished scaling in.
			state = PennyState.GivingItem;
			PlayAnimation("giving_present");
			
			// The one-second delay lets the give animation play before the present appears.
			DelayedInvocation.Invoke(ShowPresent, 1.0f);
		}		
		
	
		private void UpdateHoldingItem()
		{
			if (IsPressed)
			{
				// Leaving HoldingItem at once makes this branch run only for the first press.
				state = PennyState.GaveItem;
				PlayAnimation("gave_present");
				
				GfxManager.Instance.CreateStarBurstParticle(present.transform.position, AppQualityOptions.LargeStarBurstParticleCount);
				present.SetActive(false);
				// ItemGave is raised half a second later, after the burst and the gave_present
				// animation have started.
				Utils.DelayedInvocation.Invoke(RaiseItemGaveEvent, 0.5f);
			}
		}			


		private void ShowPresent()
		{			
			present = AssetManager.Instance.GetGameObjectInstance(itemPropAssetId);
			var trans = present.transform;
			// The wrist bone path depends on the MainModel name set in Setup and on the model's
			// bone names.
			var containerTransform = transform.Find("MainModel/Root/Torso/R_Shoulder/R_Elbow/R_Wrist");
			trans.parent = containerTransform;
			trans.position = containerTransform.position;
			trans.rotation = containerTransform.rotation;
			
			// The scale-in's completion callback switches to HoldingItem, which enables the press
			// check.
			GfxManager.Instance.TweenScaleIn(trans, Vector3.one, OnPresentTweenCompleted);
			GfxManager.Instance.CreateStarBurstParticle(containerTransform.position, AppQualityOptions.SmallStarBurstParticleCount);
			SoundManager.Instance.PlayFx("SoundFx/money_picked_up");
		}

		
		private void OnPresentTweenCompleted()
		{
			// Only from here on can a press on Penny hand over the item.
			state = PennyState.HoldingItem;
		}		
		
		
		// ------------------------------------------------------------------
		// events
	
		private void RaiseItemGaveEvent()
		{
			if (ItemGave != null)
			{
				ItemGave(this, EventArgs.Empty);
			}
		}
		
		
		// ------------------------------------------------------------------
		// private
			
		private enum PennyState
		{
			Undefined,
			Moving,
			GivingItem,
			HoldingItem,
			GaveItem,
			Idle
		}
	}
}
