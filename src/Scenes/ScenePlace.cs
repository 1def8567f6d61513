/*
 * Creates a game object with a box collider, positioned, rotated and sized from a place config,
 * and reports through InputUtil whether that collider is pressed.
 */
using Configs;
using UnityEngine;
using Utils;

namespace Scenes
{
	public class ScenePlace
	{
		private GameObject gameObject;
		private BoxCollider collider;

		public ScenePlace(ScenePlaceConfig config)
		{
			Config = config;

			gameObject = new GameObject("ScenePlace");
			collider = gameObject.AddComponent<BoxCollider>();

			Transform trnsfrm = gameObject.transform;

			trnsfrm.position = config.Position;
			trnsfrm.eulerAngles = config.Rotation;

			collider.size = config.ColliderSize;
		}

		public ScenePlaceConfig Config { get; private set; }

		public bool IsPressed { get { return InputUtil.IsPressed(collider); } }
	}
}
