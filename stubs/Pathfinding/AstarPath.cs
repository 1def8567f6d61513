// Stand-in for A* Pathfinding Project (AstarPath): the scene's path finder. Holds one GridGraph over the floor
// (whoever builds the scene sets gridGraph.center/width/depth/nodeSize), scans it on Start or on first use,
// updates it where obstacles changed, and answers path requests.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public GridGraph gridGraph = new GridGraph();

    private void Awake() { active = this; }

    private void Start() { Scan(); }

    private void OnDestroy() { if (active == this) active = null; }

    /// <summary>Builds the grid and marks nodes under obstacle colliders unwalkable.</summary>
    public void Scan() { gridGraph.Scan(); }

    public void UpdateGraphs(Bounds bounds) { UpdateGraphs(new GraphUpdateObject(bounds)); }

    public void UpdateGraphs(GraphUpdateObject ob)
    {
        gridGraph.UpdateAreaInit(ob);
        gridGraph.UpdateArea(ob);
    }

    /// <summary>Searches from the walkable node nearest the start to the walkable node nearest the end.</summary>
    internal void Calculate(ABPath p)
    {
        if (!gridGraph.IsScanned) Scan();
        var start = gridGraph.GetNearestWalkable(p.originalStartPoint);
        var end = gridGraph.GetNearestWalkable(p.originalEndPoint);
        if (start == null || end == null) { p.Fail("Couldn't find a walkable node close to the " + (start == null ? "start" : "end") + " point"); return; }
        p.startNode = start;
        p.endNode = end;
        if (!gridGraph.Search(start, end, p.path)) { p.Fail("Searching for a path failed: the end point cannot be reached"); return; }
        foreach (var node in p.path) p.vectorPath.Add(node.position);
        p.Succeed();
    }
}
