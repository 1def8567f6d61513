namespace Pathfinding {
	/** Common interface for various graph types which has got navmesh-like properties.
	 * Common interface for fetching nodes and similar properties between graphs which has got navmesh-like properties.
	 * \astarpro
	 */
    public interface INavmesh {
    	/** Calls a delegate with all nodes in the graph until the delegate returns false */
		void GetNodes ( GraphNodeDelegateCancelable del );
    }
}
