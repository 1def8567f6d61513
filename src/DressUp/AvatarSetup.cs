/*
 * Builds and reassembles a penguin avatar under a character view. It instantiates a body model,
 * applies body and head textures, attaches an optional extra model, and hangs headwear, head
 * accessory, neckwear and footwear props on bones of the body. Each prop slot keeps both its
 * requested ids and its live instances, so a body change can release everything and rebuild the
 * props from the stored ids. SetupBody must run first, because SetupProp and the helpers read
 * bodyModel.
 */
using System.Collections.Generic;
using Characters;
using Configs;
using Utils;
using UnityEngine;
using Assets;

namespace DressUp
{
	public class AvatarSetup
	{
		private string bodyModelId;
		private string bodyTextureId;
		private string headTextureId;
		private string bodyExtraModelId;
		/// <summary>
		/// Requested prop ids per slot; they survive body rebuilds and are recreated on the new
		/// body.
		/// </summary>
		private IList<string> headwearModelIds = new List<string>();
		private IList<string> headAccessoryModelIds = new List<string>();
		private IList<string> neckwearModelIds = new List<string>();
		private IList<string> footwearModelIds = new List<string>();
		private GameObject bodyModel;
		private GameObject bodyExtraModel;
		private IList<GameObject> headwearModels = new List<GameObject>();
		private IList<GameObject> headAccessoryModels = new List<GameObject>();
		private IList<GameObject> neckwearModels = new List<GameObject>();
		private IList<GameObject> footwearModels = new List<GameObject>();
		private Characters.PenguinCharacterView view;
		private GameObject viewGameObject;

		public AvatarSetup(Characters.PenguinCharacterView view)
		{
			this.view = view;
			this.viewGameObject = view.gameObject;
		}

		public void SetupBody(string bodyModelId, string bodyTextureId, string headTextureId, string bodyExtraModelId)
		{
			// Only a change of body model id triggers the full rebuild, and whenever it does, the
			// textures and extra model below refresh too.
			bool isBodyModelVariantDirty = this.bodyModelId != bodyModelId;

			if (isBodyModelVariantDirty)
			{
				this.bodyModelId = bodyModelId;

				if (bodyModel != null)
				{
					AssetManager.Instance.ReleaseGameObjectInstance(bodyModel);
					bodyModel = null;
				}

				// Props are parented to bones of the old body, so they are released with it and
				// recreated below from the stored ids.
				ReleasePropModels(headwearModels);
				ReleasePropModels(headAccessoryModels);
				ReleasePropModels(neckwearModels);
				ReleasePropModels(footwearModels);

				bodyModel = PropUtil.Create(bodyModelId, viewGameObject.transform, true);
				bodyModel.name = "MainModel";
				bodyModel.SetActive(true);

				Transform bodyTransform = bodyModel.transform;
				// The body model must contain L_Brow and R_Brow children, because Transform.Find
				// returns null otherwise and the SetActive call would throw.
				Transform lbrow = bodyTransform.Find("L_Brow");
				lbrow.gameObject.SetActive(false);
				Transform rbrow = bodyTransform.Find("R_Brow");
				rbrow.gameObject.SetActive(false);

				// A model without an Animation component gets one with three standing idle clips,
				// plus an animation event listener.
				if (bodyModel.animation == null)
				{
					bodyModel.AddComponent<Game.Characters.AnimationEventListener>();
					Animation animation = bodyModel.AddComponent<Animation>();
					AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_standing_idle_1");
					AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_standing_idle_2");
					AnimationUtil.AddAnimationClip(animation, "Configs/Animations/customer_standing_idle_3");
				}

				CreateFootwearModels(footwearModelIds);
				CreatePropModels(headwearModelIds, bodyTransform.Find("Root/Torso/Neck"), headwearModels);
				CreatePropModels(headAccessoryModelIds, bodyTransform.Find("Root/Torso/Neck"), headAccessoryModels);
				CreatePropModels(neckwearModelIds, bodyTransform.Find("Root/Torso"), neckwearModels);

				GameObjectUtil.SetLayerRecursively(viewGameObject, "LightAffected");
				view.Setup(false);
			}

			if (this.bodyTextureId != bodyTextureId || isBodyModelVariantDirty)
			{
				this.bodyTextureId = bodyTextureId;
				view.SetBodyTexture(AssetManager.Instance.GetTexture(bodyTextureId));
			}

			if (this.headTextureId != headTextureId || isBodyModelVariantDirty)
			{
				this.headTextureId = headTextureId;
				view.SetHeadTexture(AssetManager.Instance.GetTexture(headTextureId));
			}
			
			// The extra model is released and recreated when its id changes or the body was
			// rebuilt; a null or empty id leaves no extra model.
			if (this.bodyExtraModelId != bodyExtraModelId || this.bodyTextureId != bodyTextureId || isBodyModelVariantDirty)
			{
				if (bodyExtraModel != null)
				{
					AssetManager.Instance.ReleaseGameObjectInstance(bodyExtraModel);
					bodyExtraModel = null;
				}

				this.bodyExtraModelId = bodyExtraModelId;

				if (!string.IsNullOrEmpty(bodyExtraModelId))
				{
					bodyExtraModel = AssetManager.Instance.GetGameObjectInstance(bodyExtraModelId);
					view.SetBodyExtraModel(bodyExtraModel);
				}
			}

			// This runs on every call, so the footwear lift and shadow placement hold even when
			// nothing was rebuilt.
			FixAvatarPosition();
		}

		public void SetupProp(AvatarPropType type, IList<string> modelIds)
		{
			// Requires a prior SetupBody call. Each case releases the slot's instances, stores the
			// new id list by reference and builds on the matching bone.
			Transform bodyTransform = bodyModel.transform;
			
			switch (type)
			{
			case AvatarPropType.HeadAccessory:
				ReleasePropModels(headAccessoryModels);
				headAccessoryModelIds = modelIds;
				CreatePropModels(headAccessoryModelIds, bodyTransform.Find("Root/Torso/Neck"), headAccessoryModels);
				break;
			case AvatarPropType.Headwear:
				ReleasePropModels(headwearModels);
				headwearModelIds = modelIds;
				CreatePropModels(headwearModelIds, bodyTransform.Find("Root/Torso/Neck"), headwearModels);
				break;
			case AvatarPropType.Neckwear:
				ReleasePropModels(neckwearModels);
				neckwearModelIds = modelIds;
				CreatePropModels(neckwearModelIds, bodyTransform.Find("Root/Torso"), neckwearModels);
				break;
			case AvatarPropType.Footwear:
				ReleasePropModels(footwearModels);
				footwearModelIds = modelIds;
				CreateFootwearModels(footwearModelIds);
				FixAvatarPosition();
				break;
			}
		}

		private void FixAvatarPosition()
		{
			bool hasFootwearModel = footwearModelIds != null && footwearModelIds.Count != 0;
			// Any footwear ids raise the body to y=1.5 and no ids leave it at the origin; either
			// way the shadow is set to world y=0.1.
			bodyModel.transform.position = hasFootwearModel ? new Vector3(0f, 1.5f, 0f) : Vector3.zero;
			bodyModel.transform.Find("Shadow").position = new Vector3(0f, 0.1f, 0f);
		}

		private void ReleasePropModels(IList<GameObject> models)
		{
			// A null list counts as empty, and the list is cleared only after each instance has
			// been released.
			int count = models == null ? 0 : models.Count;

			if (count == 1)
			{
				AssetManager.Instance.ReleaseGameObjectInstance(models[0]);
			}
			else if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					AssetManager.Instance.ReleaseGameObjectInstance(models[i]);
				}
			}

			if (count > 0)
			{
				models.Clear();
			}
		}

		private void CreateFootwearModels(IList<string> modelIds)
		{
			Transform bodyTransform = bodyModel.transform;
			// Footwear needs exactly two ids, left then right; with any other count the bare foot
			// meshes stay visible and nothing is created.
			bool hasFootwearModel = modelIds != null && modelIds.Count == 2;

			bodyTransform.Find("LeftFoot_Mesh").gameObject.SetActive(!hasFootwearModel);
			bodyTransform.Find("RightFoot_Mesh").gameObject.SetActive(!hasFootwearModel);

			if (hasFootwearModel)
			{
				footwearModels.Add(PropUtil.Create(modelIds[0], bodyTransform.Find("Root/L_Leg"), true));
				footwearModels.Add(PropUtil.Create(modelIds[1], bodyTransform.Find("Root/R_Leg"), true));
				GameObjectUtil.SetLayerRecursively(viewGameObject, "LightAffected");
			}
		}

		/// <summary>
		/// Appends to createdModels, so callers must release the slot first; the layer is reapplied
		/// so new instances become LightAffected.
		/// </summary>
		private void CreatePropModels(IList<string> modelIds, Transform parent, IList<GameObject> createdModels)
		{
			int count = modelIds == null ? 0 : modelIds.Count;

			if (count == 1)
			{
				createdModels.Add(PropUtil.Create(modelIds[0], parent, true));
			}
			else if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					createdModels.Add(PropUtil.Create(modelIds[i], parent, true));
				}
			}
			
			GameObjectUtil.SetLayerRecursively(viewGameObject, "LightAffected");
		}

		/// <summary>
		/// Returns the live internal list, so later SetupProp or SetupBody calls change what the
		/// caller holds; an unknown type gives null.
		/// </summary>
		public IList<GameObject> GetPropModels(AvatarPropType type)
		{
			switch (type)
			{
			case AvatarPropType.HeadAccessory:
				return headAccessoryModels;
			case AvatarPropType.Headwear:
				return headwearModels;
			case AvatarPropType.Neckwear:
				return neckwearModels;
			case AvatarPropType.Footwear:
				return footwearModels;
			default:
				return null;
			}
		}
	}
}
