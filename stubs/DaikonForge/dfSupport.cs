// Stand-in for Daikon Forge GUI (dfGUI): event argument classes, the Signal extension, animated
// values and the small support types that the dfGUI fragments in src/ (EventDelegates.cs,
// Delegates.cs) name. No rendering.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
public class dfEventCategoryAttribute : Attribute
{
	public dfEventCategoryAttribute(string category)
	{
		Category = category;
	}

	public string Category { get; private set; }
}

#region Event arguments

public class dfEventArgs
{
	public dfEventArgs(dfControl source)
	{
		Source = source;
	}

	/// <summary>The control the event started at (for mouse events: the control that was hit).</summary>
	public dfControl Source { get; internal set; }

	/// <summary>Set by Use(); a used event stops bubbling to the parents.</summary>
	public bool Used { get; private set; }

	public void Use()
	{
		Used = true;
	}
}

public class dfMouseEventArgs : dfEventArgs
{
	public dfMouseEventArgs(dfControl source, dfMouseButtons buttons, int clicks, Vector2 position)
		: base(source)
	{
		Buttons = buttons;
		Clicks = clicks;
		Position = position;
	}

	public dfMouseEventArgs(dfControl source) : this(source, dfMouseButtons.None, 0, Vector2.zero)
	{
	}

	public dfMouseButtons Buttons { get; private set; }

	public int Clicks { get; private set; }

	/// <summary>Pointer position in GUI pixels (top-left origin, y down).</summary>
	public Vector2 Position { get; set; }

	/// <summary>Movement since the previous mouse event of the same touch, in GUI pixels.</summary>
	public Vector2 MoveDelta { get; set; }
}

public class dfTouchEventArgs : dfMouseEventArgs
{
	public dfTouchEventArgs(dfControl source, dfTouchInfo touch, Vector2 position)
		: base(source, dfMouseButtons.Left, 1, position)
	{
		Touch = touch;
		Touches = new List<dfTouchInfo> { touch };
	}

	public dfTouchInfo Touch { get; private set; }

	public List<dfTouchInfo> Touches { get; private set; }

	public bool IsMultiTouch
	{
		get { return Touches.Count > 1; }
	}
}

public class dfKeyEventArgs : dfEventArgs
{
	public dfKeyEventArgs(dfControl source, KeyCode key, bool control, bool shift, bool alt)
		: base(source)
	{
		KeyCode = key;
		Control = control;
		Shift = shift;
		Alt = alt;
	}

	public KeyCode KeyCode { get; set; }
	public char Character { get; set; }
	public bool Control { get; private set; }
	public bool Shift { get; private set; }
	public bool Alt { get; private set; }
}

public class dfFocusEventArgs : dfEventArgs
{
	public dfFocusEventArgs(dfControl source) : base(source) { }
}

public class dfDragEventArgs : dfEventArgs
{
	public dfDragEventArgs(dfControl source) : base(source)
	{
		State = dfDragDropState.None;
	}

	public dfDragDropState State { get; set; }
	public object Data { get; set; }
	public Vector2 Position { get; set; }
	public dfControl Target { get; set; }
}

#endregion

/// <summary>One touch as the input manager sees it (screen pixels, bottom-left origin).</summary>
public class dfTouchInfo
{
	public dfTouchInfo(int fingerId, TouchPhase phase, Vector2 position)
	{
		this.fingerId = fingerId;
		this.phase = phase;
		this.position = position;
	}

	public int fingerId { get; private set; }
	public TouchPhase phase { get; private set; }
	public Vector2 position { get; private set; }
}

/// <summary>Geometry a control would render; nothing is rendered in the stand-in.</summary>
public class dfRenderData
{
}

public class dfList<T> : List<T>
{
}

/// <summary>Base of the dfGUI tween components (none is used by the game).</summary>
public abstract class dfTweenPlayableBase : MonoBehaviour
{
	public abstract bool IsPlaying { get; }
	public abstract void Play();
	public abstract void Stop();
	public abstract void Reset();
}

public static class dfReflectionExtensions
{
	/// <summary>
	/// Calls the method called eventName on every enabled MonoBehaviour of the GameObject: one
	/// whose parameters take args, else one without parameters. Returns whether any took it.
	/// </summary>
	internal static bool Signal(this GameObject target, string eventName, params object[] args)
	{
		if (target == null)
			return false;
		if (args == null)
			args = new object[0];
		bool handled = false;
		foreach (var behaviour in target.GetComponents<MonoBehaviour>())
		{
			if (behaviour == null || !behaviour.enabled)
				continue;
			var method = FindSignalMethod(behaviour.GetType(), eventName, args);
			if (method == null)
				continue;
			try
			{
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			handled = true;
		}
		return handled;
	}

	private static MethodInfo FindSignalMethod(Type type, string name, object[] args)
	{
		MethodInfo noArgs = null;
		for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name)
					continue;
				var ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (noArgs == null)
						noArgs = m;
					continue;
				}
				if (ps.Length != args.Length)
					continue;
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++)
				{
					fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
				}
				if (fits)
					return m;
			}
		}
		return noArgs;
	}
}

#region Animated values

public enum dfEasingType
{
	Linear,
	QuadEaseIn,
	QuadEaseOut,
	QuadEaseInOut,
	CubicEaseIn,
	CubicEaseOut,
	CubicEaseInOut,
	SineEaseIn,
	SineEaseOut,
	SineEaseInOut
}

public static class dfEasingFunctions
{
	/// <summary>Eased progress for t in [0, 1].</summary>
	public static float Ease(dfEasingType type, float t)
	{
		switch (type)
		{
			case dfEasingType.QuadEaseIn: return t * t;
			case dfEasingType.QuadEaseOut: return t * (2f - t);
			case dfEasingType.QuadEaseInOut: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case dfEasingType.CubicEaseIn: return t * t * t;
			case dfEasingType.CubicEaseOut: { float u = t - 1f; return u * u * u + 1f; }
			case dfEasingType.CubicEaseInOut: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
			case dfEasingType.SineEaseIn: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case dfEasingType.SineEaseOut: return Mathf.Sin(t * Mathf.PI * 0.5f);
			case dfEasingType.SineEaseInOut: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			default: return t;
		}
	}
}

/// <summary>A value going from StartValue to EndValue over Length seconds of real time, from its creation.</summary>
public abstract class dfAnimatedValue<T> where T : struct
{
	private float startTime;

	protected dfAnimatedValue(T startValue, T endValue, float length)
	{
		StartValue = startValue;
		EndValue = endValue;
		Length = length;
		EasingType = dfEasingType.Linear;
		startTime = Time.realtimeSinceStartup;
	}

	public T StartValue { get; set; }
	public T EndValue { get; set; }
	public float Length { get; set; }
	public dfEasingType EasingType { get; set; }

	public bool IsDone
	{
		get { return Time.realtimeSinceStartup - startTime >= Length; }
	}

	public T Value
	{
		get
		{
			float t = Length <= 0f ? 1f : Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / Length);
			return Lerp(StartValue, EndValue, dfEasingFunctions.Ease(EasingType, t));
		}
	}

	protected abstract T Lerp(T startValue, T endValue, float time);

	public static implicit operator T(dfAnimatedValue<T> value)
	{
		return value.Value;
	}
}

public class dfAnimatedFloat : dfAnimatedValue<float>
{
	public dfAnimatedFloat(float startValue, float endValue, float length)
		: base(startValue, endValue, length)
	{
	}

	protected override float Lerp(float startValue, float endValue, float time)
	{
		return startValue + (endValue - startValue) * time;
	}
}

#endregion
