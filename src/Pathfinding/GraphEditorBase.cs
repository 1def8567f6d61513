namespace Pathfinding {
	/** General purpose delegate with a single GraphNode parameter.
	 */
	public delegate void GraphNodeDelegate (GraphNode node);
	/// <summary>
	/// Like GraphNodeDelegate but returns bool, so a node walk can stop early.
	/// </summary>
	public delegate bool GraphNodeDelegateCancelable (GraphNode node);
}
