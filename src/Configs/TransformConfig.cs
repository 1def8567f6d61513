/*
 * Position, rotation and scale vectors; scale defaults to Vector3.one and the others to zero.
 */
using UnityEngine;

namespace Configs
{
	public class TransformConfig
	{
		public TransformConfig()
		{
			Scale = Vector3.one;
		}

		public Vector3 Position { get; set; }

		public Vector3 Rotation { get; set; }

		public Vector3 Scale { get; set; }
	}
}
