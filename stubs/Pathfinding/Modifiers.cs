// Stand-in for A* Pathfinding Project (Pathfinding): path modifiers. StartEndModifier sets the first and last
// points of a path (node centre, the requested point, or the requested point moved into its node);
// FunnelModifier keeps the grid path as it is.
using UnityEngine;

namespace Pathfinding
{
    public class StartEndModifier
    {
        public enum Exactness
        {
            /// <summary>The centre of the nearest walkable node.</summary>
            SnapToNode,
            /// <summary>The requested point itself.</summary>
            Original,
            /// <summary>The requested point moved onto the square of the nearest walkable node.</summary>
            ClosestOnNode
        }

        public Exactness exactStartPoint = Exactness.ClosestOnNode;
        public Exactness exactEndPoint = Exactness.ClosestOnNode;

        /// <summary>A one-node path gets two points (start and end), then both ends are placed.</summary>
        public void Apply(ABPath p, float nodeSize)
        {
            if (p.error || p.vectorPath.Count == 0) return;
            var points = p.vectorPath;
            if (points.Count == 1) points.Add(points[0]);
            points[0] = Place(exactStartPoint, p.originalStartPoint, p.startNode, nodeSize);
            points[points.Count - 1] = Place(exactEndPoint, p.originalEndPoint, p.endNode, nodeSize);
        }

        private static Vector3 Place(Exactness exactness, Vector3 requested, GraphNode node, float nodeSize)
        {
            switch (exactness)
            {
                case Exactness.Original: return requested;
                case Exactness.ClosestOnNode:
                    float half = nodeSize * 0.5f;
                    Vector3 c = node.position;
                    return new Vector3(Mathf.Clamp(requested.x, c.x - half, c.x + half), c.y, Mathf.Clamp(requested.z, c.z - half, c.z + half));
                default: return node.position;
            }
        }
    }

    public abstract class MonoModifier : MonoBehaviour
    {
        public abstract void Apply(Path p);
    }

    public class FunnelModifier : MonoModifier
    {
        public override void Apply(Path p) { }
    }
}
