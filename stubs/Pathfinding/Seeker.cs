// Stand-in for A* Pathfinding Project (Seeker): asks AstarPath for a path and hands the result to the callback
// in this component's next Update (path requests are asynchronous in A*). A new request replaces a pending one,
// whose callback is then never called.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
    public StartEndModifier startEndModifier = new StartEndModifier();

    private ABPath pending;

    public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
    {
        if (pending != null) pending.Fail("Canceled because a new path was requested");
        var p = new ABPath(start, end, callback);
        p.requestFrame = Time.frameCount;
        p.State = PathState.PathQueue;
        pending = p;
        return p;
    }

    private void Update()
    {
        if (pending == null || pending.requestFrame >= Time.frameCount) return;
        var p = pending;
        pending = null;
        p.State = PathState.Processing;
        var astar = AstarPath.active;
        if (astar == null) p.Fail("No AstarPath object found in the scene");
        else astar.Calculate(p);
        if (!p.error)
        {
            startEndModifier.Apply(p, astar.gridGraph.nodeSize);
            foreach (var modifier in GetComponents<MonoModifier>()) modifier.Apply(p);
        }
        p.State = PathState.Returned;
        if (p.callback != null) p.callback(p);
    }

    private void OnDestroy() { pending = null; }
}
