/*
 * Declares line-cast queries between two points, with overloads adding a hint node, an out hit
 * result and a node trace list.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Util;

namespace Pathfinding {
	/** Adds raycasting capabilities to inheritor. */
	public interface IRaycastableGraph {
		bool Linecast ( Vector3 start, Vector3 end );
		bool Linecast ( Vector3 start, Vector3 end, GraphNode hint );

		bool Linecast ( Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit );
		bool Linecast ( Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit, List<GraphNode> trace );
	}
}
