/*
 * Recognises a drag once the pointer has moved at least MinimumDistance from where it was pressed.
 * It then reports each further move's delta through the DragGesture event and an OnDragGesture
 * signal, and multi-touch cancels the gesture.
 */
using UnityEngine;

public class UIDragGesture : dfGestureBase {

	#region Constructors 

	public UIDragGesture() {
	}

	#endregion //Constructors

	#region Fields 

	private float minDistance = 5;

	private bool detected = false;

	private Vector2 movement = Vector2.zero;
	private Vector2 prevPosition = Vector2.zero;

	#endregion //Fields

	#region Public methods 

	public void OnMouseDown(dfControl source, dfMouseEventArgs args) {
		prevPosition = CurrentPosition = StartPosition = args.Position;
		detected = false;
		State = dfGestureState.Possible;
	}

	public void OnMouseMove(dfControl source, dfMouseEventArgs args) {
		if (State != dfGestureState.Possible && State != dfGestureState.Began) {
			return;
		}
		// State becomes Began on the first move, even before the distance threshold is met.
		State = dfGestureState.Began;
		CurrentPosition = args.Position;

		if (!detected) {
			var distance = Vector2.Distance(CurrentPosition, StartPosition);
			if (distance >= minDistance) {
				detected = true;
			}
		}

		if (detected) {
			// prevPosition is updated on every move, including those before detection, so the
			// first delta is only the last step: pressed at (0,0), moved to (3,0) then (6,0), the
			// first Movement is (3,0).
			movement = CurrentPosition - prevPosition;
			if (DragGesture != null) {
				DragGesture(this);
			}
			gameObject.Signal("OnDragGesture", this);
		}

		prevPosition = CurrentPosition;
	}

	public void OnMouseUp(dfControl source, dfMouseEventArgs args) {
		if (State == dfGestureState.Began) {
			detected = false;
			State = dfGestureState.Ended;
		}
	}

	/// <summary>
	/// Both multi-touch handlers drop the gesture to None, so moves are ignored until the next
	/// press.
	/// </summary>
	public void OnMultiTouchEnd() {
		detected = false;
		State = dfGestureState.None;
	}

	public void OnMultiTouch() {
		detected = false;
		State = dfGestureState.None;
	}

	#endregion //Public methods

	#region Public events 

	public event dfGestureEventHandler<UIDragGesture> DragGesture;

	#endregion //Public events

	#region Public properties 

	public float MinimumDistance {
		get { return minDistance; }
		set { minDistance = value; }
	}

	public Vector2 Movement { get { return movement; } }

	#endregion //Public properties
}
