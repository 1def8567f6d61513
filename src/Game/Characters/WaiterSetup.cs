/*
 * Builds a waiter character on a game object that already carries WaiterLogic and WaiterView
 * components. It creates the body model as a child named "MainModel", hides the brow objects and
 * attaches headwear, head-accessory and neckwear props to bones. It then puts the whole hierarchy
 * on the "LightAffected" layer and adds an Animation component loaded with every waiter clip.
 * Finally it gives textures and an optional extra model to the view and calls WaiterLogic.Setup
 * before WaiterView.Setup. WaiterView later finds bones through "MainModel/..." paths and plays
 * clips by name, so it depends on the model and clips created here.
 */
using UnityEngine;

using Configs;
using Utils;


namespace Game.Characters
{
	public static class WaiterSetup
	{
		public static void Setup(GameObject gameObject, IAvatarConfig avatarConfig, string skatesConfigId)
		{
			// load main model.
			GameObject modelObj = PropUtil.Create(avatarConfig.BodyModelId, gameObject.transform);
			// WaiterView and its skates proxy find feet and wrist bones through paths starting
			// with "MainModel/Root", so this name must stay in step with those paths.
			modelObj.name = "MainModel";

			// cache transforms.
			Transform modelTransform = modelObj.transform;
			modelTransform.Find("L_Brow").gameObject.SetActive(false);
			modelTransform.Find("R_Brow").gameObject.SetActive(false);

			// Headwear and head accessories hang from the neck bone and neckwear from the torso,
			// so they follow those bones when clips play.
			CreatePropModels(avatarConfig.HeadwearModelIds, modelTransform.Find("Root/Torso/Neck"));
			CreatePropModels(avatarConfig.HeadAccessoryModelIds, modelTransform.Find("Root/Torso/Neck"));
			CreatePropModels(avatarConfig.NeckwearModelIds, modelTransform.Find("Root/Torso"));

			// This runs on the root after the props are created, so the props get the layer too;
			// trays created later in WaiterView.AttachFood set the same layer themselves.
			GameObjectUtil.SetLayerRecursively(gameObject, "LightAffected");

			// add animation events.
			modelObj.AddComponent<AnimationEventListener>();

			// create animation & add animation into animation.
			Animation animation = modelObj.AddComponent<Animation>();
			// WaiterView cross-fades by names such as "waiter_rest" and "waiter_fixing", so every
			// name in its lookup table needs a matching clip loaded here.
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_fixing");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_moving_feet_on_ground_slow_with_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_moving_feet_on_ground_slow_with_other_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_moving_feet_on_ground_slow_with_2_trays");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_moving_feet_on_ground_slow");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_moving_right_foot_up_fast_with_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_moving_right_foot_up_fast_with_other_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_moving_right_foot_up_fast_with_2_trays");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_moving_right_foot_up_fast");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_rest_with_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_rest_with_other_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_rest_with_2_trays");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_rest");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_right_foot_push_with_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_right_foot_push_with_other_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_right_foot_push_with_2_trays");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_right_foot_push");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_standing_idle_1_with_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_standing_idle_1_with_other_tray");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_standing_idle_1_with_2_trays");
			AnimationUtil.AddAnimationClip(animation, "Configs/Animations/waiter_standing_idle_1");

			// setup waiter.
			WaiterLogic waiterLogic = gameObject.GetComponent<WaiterLogic>();
			WaiterView waiterView = gameObject.GetComponent<WaiterView>();

            Texture bodyTextrue = Assets.AssetManager.Instance.GetTexture(avatarConfig.BodyTextureId);
            Texture headTexture = Assets.AssetManager.Instance.GetTexture(avatarConfig.HeadTextureId);
            waiterView.SetBodyTexture(bodyTextrue);
            waiterView.SetHeadTexture(headTexture);

			// The extra body model is optional and is skipped when its id is null or empty.
			if (!string.IsNullOrEmpty(avatarConfig.BodyExtraModelId))
			{
				waiterView.SetBodyExtraModel(Assets.AssetManager.Instance.GetGameObjectInstance(avatarConfig.BodyExtraModelId));
			}

			// Logic setup runs first because WaiterView.Setup reads logic.SkatesUpgradeLogic to
			// set the move speed and to build the skate models.
			waiterLogic.Setup(skatesConfigId);
			waiterView.Setup();
		}


		/// <summary>
		/// A null list counts as empty. Each id is created under the given parent in list order.
		/// </summary>
		private static void CreatePropModels(System.Collections.Generic.IList<string> modelIds, Transform parent)
		{
			int amount = modelIds == null ? 0 : modelIds.Count;
			if (amount == 1)
			{
				PropUtil.Create(modelIds[0], parent);
			}
			else if (amount > 0)
			{
				// more than one.
				for (int i = 0; i < amount; i++)
				{
					PropUtil.Create(modelIds[i], parent);
				}
			}
		}
	}
}
