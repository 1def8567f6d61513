/// <summary>
/// Defines the state of a gesture
/// </summary>
public enum dfGestureState
{
	None,
	Possible,
	Began,
	Changed,
	Ended,
	Cancelled,
	Failed
}

/// <summary>
/// Generic, so handlers receive the concrete gesture type without a cast.
/// </summary>
public delegate void dfGestureEventHandler<T>( T gesture ) where T : dfGestureBase;
