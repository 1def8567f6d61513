using UnityEngine;
using Pathfinding.Util;
using Pathfinding.Serialization.JsonFx;

namespace Pathfinding {
	/** Determines how the heightmap (used by e.g the RecastGraph) is generated */
	public enum RayDirection {
		/// <summary>
		/// Up is 0, Down is 1 and Both is 2; add new members after Both.
		/// </summary>
		Up, Down,
		/** Uses both Up and Down. */
		Both
	}

	/** Determines how the connections between the grid nodes are calculated */
	public enum NumNeighbours {
		/** 4 neighbours, axis aligned (up, down, left, right) */
		Four,

		/** 8 neightbours, diagonals included */
		Eight
	}
}
