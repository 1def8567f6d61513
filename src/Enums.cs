using System;
using UnityEngine;

/** Mode for visualizing the graph in the scene view */
public enum GraphDebugMode {
	/// <summary>
	/// G, H and F are the A* cost so far, the heuristic estimate and their sum.
	/// </summary>
	Areas = 0,
	G = 1,
	H = 2,
	F = 3,
	Penalty = 4,
	Connections = 5,
	Tags = 6
}

/** Heuristic to use for pathfinding.
 * This is a value for how well the pathfinder can guess the distance to the goal.
 * A higher value will result in more target directed searches, but making it too high can
 * cause it to break...
 *
 * The value should always be positive.
 * If below 1 (but still positive) the pathfinder will behave better, but increasingly as the
 * value gets closer to 0 the performance will degrade to the same level as Dijkstras algorithm
 * (which is equivalent to setting Heuristic to None) which is really slow.
 * The value given will be divided by 1000 when used internally (and as such 1 (the default) effectivly
 * becomes 0.001, and 1000 becomes 1).
 * The value should not be greater than 1000 since that could cause integer overflows under some(very specific) circumstances.
 */
public enum Heuristic {
	Manhattan = 0,
	DiagonalManhattan = 1,
	Euclidean = 2,
	None = 3
}

public enum ThreadCount {
	/** Calculate number of threads to use automatically based on the number of processors and memory in the computer.
	 * Unity only allows allocation in the main thread, this mode will switch between using no extra threads and using 1
	 * extra thread per core (up to a maximum of 4 extra threads). The maximum number of threads in this mode is determined by the number of processors on the machine and the
	 * amount of memory available (0.5 GB per thread is the lower limit, more than 3.5GB will never be reserved)
	 */
	AutomaticLowLoad = -1,
	/// <summary>
	/// Negative values mark the automatic modes. For One through Eight the numeric value equals the
	/// thread count, so a cast to int gives the count.
	/// </summary>
	AutomaticHighLoad = -2,
	/** No multithreading will be used. In almost all cases, one extra thread boosts pathfinding performance substantially even on single core systems.*/
	None = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8
}

/** Read about threading before using this */
public enum GraphUpdateThreading {
	/** All graph updates will be done in the Unity thread. This is the safest option, but it can cause and performance drops */
	UnityThread,
	/** All graph updates will be done in async. threads (not the unity thread). Use this if you know what you are doing. Read the documentation first. */
	SeparateThread,
	/** Run Init steps in the unity thread. This is what you want to use if you have provided a Init action which does some graph updating or something else that requires it. */
	SeparateAndUnityInit
}

/** State of a path request */
public enum PathState {
	/// <summary>
	/// Values follow the life of a request in order, from creation through both queues to return.
	/// </summary>
	Created = 0,
	PathQueue = 1,
	Processing = 2,
	ReturnQueue = 3,
	Returned = 4
}

/** Result of a path calculation */
public enum PathCompleteState {
	/// <summary>
	/// NotCalculated is 0, so a result that was never set reads as not calculated rather than as an
	/// error.
	/// </summary>
	NotCalculated = 0,
	Error = 1,
	Complete = 2,
	Partial = 3
}

/** How much path information is logged */
public enum PathLog {
	/// <summary>
	/// PathLog values are fixed numbers, so serialized settings keep their meaning only while these
	/// numbers stay unchanged.
	/// </summary>
	None = 0,
	Normal = 1,
	Heavy = 2,
	InGame = 3,
	OnlyErrors = 4
}

public enum ConnectionType {
	Connection = 0,
	ModifyNode = 1
}

/// <summary>
/// Callback signatures used for scans, graphs, paths and nodes. OnScanStatus receives progress
/// updates.
/// </summary>
public delegate void OnVoidDelegate ();
public delegate void OnGraphDelegate (Pathfinding.NavGraph graph);
public delegate void OnPathDelegate (Pathfinding.Path p);
public delegate void OnScanDelegate (AstarPath script);
public delegate void OnScanStatus (Pathfinding.Progress progress);
public delegate void NodeDelegate (Pathfinding.GraphNode node);
/// <summary>
/// Returns the points to move toward, given the path and the current position.
/// </summary>
public delegate Vector3[] GetNextTargetDelegate (Pathfinding.Path p, Vector3 currentPosition);
