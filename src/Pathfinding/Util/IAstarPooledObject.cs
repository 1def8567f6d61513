namespace Pathfinding.Util {
	/** Interface for pooled objects.
	 * \ingroup pooling
	 */
	public interface IAstarPooledObject {
		/** Called when the object enters the pool.
		 * Used for clearing data.
		 */
		void OnEnterPool();
	}
}
