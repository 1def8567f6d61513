namespace Pathfinding {
	/** Interface for enabling graphs to update themselves.
	 *
	 * \astarpro
	 */
	public interface IUpdatableGraph {
		/** Updates the area described by the specified GraphUpdateObject. */
		void UpdateArea ( GraphUpdateObject o );

		/** Initialize a batch of node updates.
		 * Called when starting updating a number of nodes.
		 * Useful to e.g cache some important variables
		 * instead of sending it around in function calls in every update. */
		void UpdateAreaInit ( GraphUpdateObject o );

		/** Returns how the graph can be threaded.
		 * How hard the graph can be updated with regards to writing/reading from multiple threads at once. \n
		 * The graph can always be updated and pathfound on singlethreadedly regardless of this setting.
		 * \astarpro
		 */
		GraphUpdateThreading CanUpdateAsync (GraphUpdateObject o);
	}
}
