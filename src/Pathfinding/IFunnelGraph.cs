using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Util;

namespace Pathfinding {
  /** Used for the FunnelAlgorithm.
   * This is a simple interface to allow both TriangleBasedNavMesh, GridNavMesh (and possible every kind of mesh or graph which will be created later to use the funnel algorithm).
   * FunnelAlgorithm has two methods, AddPortal and BuildFunnelCorridor.
   * BuildFunnelCorridor in the graph type in question has to split the path to tweak up the funnel algorithm to give nicer paths.
   * AddPortal will be called by the FunnelAlgorithm when it encounters a portal between two nodes, this could also be done by BuildFunnelCorridor, but less optimized.
   */
  public interface IFunnelGraph {
    /// <summary>
    /// Writes the corridor for path between sIndex and eIndex into left and right; the funnel reads
    /// them as pairs, so both lists stay the same length.
    /// </summary>
    void BuildFunnelCorridor (List<GraphNode> path, int sIndex, int eIndex,
        List<Vector3> left, List<Vector3> right);

    /** \since 3.0.8.3 */
    void AddPortal(GraphNode n1, GraphNode n2, List<Vector3> left, List<Vector3> right);
}
}
