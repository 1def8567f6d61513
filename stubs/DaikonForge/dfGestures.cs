// Stand-in for Daikon Forge GUI (dfGUI): dfGestureBase and dfFlickGesture. Gestures are
// MonoBehaviours on a control's GameObject fed by the control's signalled mouse events
// (OnMouseDown / OnMouseMove / OnMouseUp, see dfControl.AllowSignalEvents). No rendering.
using UnityEngine;

public abstract class dfGestureBase : MonoBehaviour
{
	private dfControl control;

	/// <summary>Positions in GUI pixels (top-left origin, y down).</summary>
	public Vector2 StartPosition { get; protected set; }

	public Vector2 CurrentPosition { get; protected set; }

	public float StartTime { get; protected set; }

	public dfGestureState State { get; protected set; }

	/// <summary>The control on the same GameObject.</summary>
	public dfControl Control
	{
		get
		{
			if (control == null)
				control = GetComponent<dfControl>();
			return control;
		}
	}
}

/// <summary>
/// Raises FlickGesture when a touch that went down on the control (or a child) ends within
/// Timeout seconds (unscaled time), at least MinimumDistance GUI pixels from where it started.
/// </summary>
public class dfFlickGesture : dfGestureBase
{
	private float timeout = 0.25f;
	private float minDistance = 25f;

	public event dfGestureEventHandler<dfFlickGesture> FlickGesture;

	public float Timeout
	{
		get { return timeout; }
		set { timeout = value; }
	}

	public float MinimumDistance
	{
		get { return minDistance; }
		set { minDistance = value; }
	}

	/// <summary>Seconds from the touch going down to the flick.</summary>
	public float DeltaTime { get; private set; }

	public void OnMouseDown(dfControl source, dfMouseEventArgs args)
	{
		StartPosition = CurrentPosition = args.Position;
		StartTime = Time.realtimeSinceStartup;
		State = dfGestureState.Possible;
	}

	public void OnMouseMove(dfControl source, dfMouseEventArgs args)
	{
		if (State != dfGestureState.Possible)
			return;
		CurrentPosition = args.Position;
		if (Time.realtimeSinceStartup - StartTime > timeout)
			State = dfGestureState.Failed;
	}

	public void OnMouseUp(dfControl source, dfMouseEventArgs args)
	{
		if (State != dfGestureState.Possible)
			return;
		CurrentPosition = args.Position;
		DeltaTime = Time.realtimeSinceStartup - StartTime;
		if (DeltaTime <= timeout && Vector2.Distance(StartPosition, CurrentPosition) >= minDistance)
		{
			State = dfGestureState.Ended;
			if (FlickGesture != null)
				FlickGesture(this);
			gameObject.Signal("OnFlickGesture", this);
		}
		else
		{
			State = dfGestureState.Failed;
		}
	}

	public void OnMultiTouch()
	{
		State = dfGestureState.Cancelled;
	}
}
