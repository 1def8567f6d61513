/*
 * Instantiates prop models through AssetManager and places them in the scene, either from a
 * PropConfig or directly from an asset id.
 */
using Assets;
using Configs;
using UnityEngine;

namespace Utils
{
	public static class PropUtil
	{
		public static GameObject Create(PropConfig config, Vector3 position = default(Vector3), Transform parent = null)
		{
			var prop = AssetManager.Instance.GetGameObjectInstance(config.ModelId);
			if (!string.IsNullOrEmpty(config.Name))
			{
				prop.name = config.Name;
			}
			
			var transform = prop.transform;
			// The world position is set before parenting, and assigning transform.parent keeps the
			// world position, so config.Position plus the offset stays a world position.
			transform.position = config.Position + position;
			transform.eulerAngles = config.Rotation;
			transform.localScale = config.Scale;
			
			if (parent != null)
			{
				transform.parent = parent;
			}
			
			var actions = config.Actions;
			if (actions != null)
			{
				for (int i = 0; i < actions.Count; ++i)
				{
					// Config actions run in list order, after the prop has been placed and
					// parented.
					actions[i].Apply(prop);
				}
			}
			
			return prop;
		}
		
		public static void Create(System.Collections.Generic.IList<PropConfig> configs, Vector3 position = default(Vector3), Transform parent = null)
		{
			for (int i = 0; i < configs.Count; ++i)
			{
				Create(configs[i], position, parent);
			}
		}
		
		public static GameObject Create(string assetId, Transform parent = null, bool inheritParentTransform = true)
		{
			var prop = AssetManager.Instance.GetGameObjectInstance(assetId);
			if (parent != null)
			{
				var transform = prop.transform;
				transform.parent = parent;
				// Copies only the parent's world position and rotation; scale stays as
				// instantiated.
				if (inheritParentTransform)
				{
					transform.position = parent.position;
					transform.rotation = parent.rotation;
				}
			}
			return prop;
		}
	}
}
