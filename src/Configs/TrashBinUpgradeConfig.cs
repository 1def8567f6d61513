/*
 * Per-level trash bin settings that extend UpgradeConfig with target, effect and collider vectors
 * and a penalty percentage.
 */
using UnityEngine;

namespace Configs
{
	public class TrashBinUpgradeConfig : UpgradeConfig
	{
		public TrashBinUpgradeConfig()
		{
		}

		public Vector3 TargetPosition { get; set; }

		public Vector3 FxPosition { get; set; }

		public Vector3 ColliderCenter { get; set; }

		public Vector3 ColliderSize { get; set; }

		public float PenaltyPercent { get; set; }
	}
}
