// Stand-in for A* Pathfinding Project (Pathfinding): path requests and results. vectorPath holds the world
// points of the found path (node centres, with the ends set by the Seeker's StartEndModifier).
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public abstract class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public List<GraphNode> path = new List<GraphNode>();
        public OnPathDelegate callback;
        public PathCompleteState CompleteState { get; private set; }
        internal PathState State = PathState.Created;

        public bool error { get { return CompleteState == PathCompleteState.Error; } }
        public string errorLog { get; private set; }

        /// <summary>True once the path has been handed back to its callback.</summary>
        public bool IsDone() { return State == PathState.Returned; }

        internal void Fail(string message)
        {
            CompleteState = PathCompleteState.Error;
            errorLog = (errorLog ?? "") + message;
        }

        internal void Succeed() { CompleteState = PathCompleteState.Complete; }
    }

    /// <summary>A path from one point to another.</summary>
    public class ABPath : Path
    {
        public Vector3 originalStartPoint, originalEndPoint;
        public GraphNode startNode, endNode;
        internal int requestFrame;

        public ABPath(Vector3 start, Vector3 end, OnPathDelegate callbackFunction)
        {
            originalStartPoint = start;
            originalEndPoint = end;
            callback = callbackFunction;
        }
    }
}
