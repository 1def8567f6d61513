// Stand-in for Daikon Forge GUI (dfGUI): dfGUIManager (the GUI root: top-level controls, GUI and
// screen coordinates, the modal stack, hit-testing) and dfInputManager (turns Input.touches into
// MouseDown / MouseMove / MouseUp / Click on the control under the touch). No rendering.
//
// GUI coordinates: origin at the top-left, y down, FixedHeight GUI pixels over the screen's
// height, the width following the screen's aspect. Screen coordinates: pixels, origin at the
// bottom-left, y up, Screen.width x Screen.height.
//
// For a host: Controls lists the top-level controls; dfControl.Controls the children (both in
// ZOrder); FindVisibleControl(name) and GetScreenCenter(control) give the screen point to touch;
// DescribeVisibleTree() prints the visible control tree.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public class dfGUIManager : MonoBehaviour
{
	public delegate void ModalPoppedCallback(dfControl control);

	private struct ModalEntry
	{
		public dfControl control;
		public ModalPoppedCallback callback;
	}

	private static readonly List<ModalEntry> modalStack = new List<ModalEntry>();

	private int fixedWidth;
	private int fixedHeight;

	public dfAtlas DefaultAtlas { get; set; }
	public dfFontBase DefaultFont { get; set; }

	/// <summary>Design width in GUI pixels (kept; the GUI width follows the screen's aspect).</summary>
	public int FixedWidth
	{
		get { return fixedWidth > 0 ? fixedWidth : Screen.width; }
		set { fixedWidth = value; }
	}

	/// <summary>The screen's height in GUI pixels.</summary>
	public int FixedHeight
	{
		get { return fixedHeight > 0 ? fixedHeight : Screen.height; }
		set { fixedHeight = value; }
	}

	/// <summary>Screen pixels per GUI pixel.</summary>
	public float PixelsPerGuiUnit
	{
		get { return FixedHeight > 0 ? Screen.height / (float)FixedHeight : 1f; }
	}

	#region Coordinates

	/// <summary>The screen's size in GUI pixels.</summary>
	public Vector2 GetScreenSize()
	{
		float scale = PixelsPerGuiUnit;
		return new Vector2(Screen.width / scale, Screen.height / scale);
	}

	/// <summary>Screen pixels (bottom-left origin) to GUI pixels (top-left origin).</summary>
	public Vector2 ScreenToGui(Vector2 position)
	{
		float scale = PixelsPerGuiUnit;
		return new Vector2(position.x / scale, (Screen.height - position.y) / scale);
	}

	/// <summary>GUI pixels (top-left origin) to screen pixels (bottom-left origin).</summary>
	public Vector2 GuiToScreen(Vector2 position)
	{
		float scale = PixelsPerGuiUnit;
		return new Vector2(position.x * scale, Screen.height - position.y * scale);
	}

	/// <summary>The screen point at the centre of a control.</summary>
	public Vector2 GetScreenCenter(dfControl control)
	{
		return GuiToScreen(control.GetCenter());
	}

	#endregion

	#region Controls

	/// <summary>The top-level controls, lowest ZOrder first.</summary>
	public IList<dfControl> Controls
	{
		get { return dfControl.ControlsUnder(transform); }
	}

	public T AddControl<T>() where T : dfControl
	{
		return (T)AddControl(typeof(T));
	}

	public dfControl AddControl(Type controlType)
	{
		var control = dfControl.CreateControl(controlType, transform);
		control.ZOrder = int.MaxValue;
		return control;
	}

	/// <summary>The topmost visible control called name (children above parents, higher ZOrder above lower).</summary>
	public dfControl FindVisibleControl(string name)
	{
		var controls = Controls;
		for (int i = controls.Count - 1; i >= 0; i--)
		{
			var found = FindVisible(controls[i], name);
			if (found != null)
				return found;
		}
		return null;
	}

	private static dfControl FindVisible(dfControl control, string name)
	{
		if (!control.IsVisible || !control.gameObject.activeInHierarchy)
			return null;
		var children = control.Controls;
		for (int i = children.Count - 1; i >= 0; i--)
		{
			var found = FindVisible(children[i], name);
			if (found != null)
				return found;
		}
		return control.name == name ? control : null;
	}

	/// <summary>
	/// One line per visible control, indented by depth, in drawing order:
	/// name (Type) at x,y size w x h, then text, sprite and texture, and flags.
	/// </summary>
	public string DescribeVisibleTree()
	{
		var sb = new StringBuilder();
		foreach (var control in Controls)
			Describe(control, 0, sb);
		return sb.ToString();
	}

	private static void Describe(dfControl control, int depth, StringBuilder sb)
	{
		if (!control.IsVisible || !control.gameObject.activeInHierarchy)
			return;
		var rect = control.GetScreenRect();
		sb.Append(' ', depth * 2);
		sb.AppendFormat("{0} ({1}) at {2:0},{3:0} size {4:0}x{5:0}", control.name, control.GetType().Name,
			rect.x, rect.y, rect.width, rect.height);
		string text = StringProperty(control, "Text");
		if (!string.IsNullOrEmpty(text))
			sb.AppendFormat(" text=\"{0}\"", text.Replace("\n", "\\n"));
		string sprite = StringProperty(control, "SpriteName") ?? StringProperty(control, "BackgroundSprite");
		if (!string.IsNullOrEmpty(sprite))
			sb.AppendFormat(" sprite={0}", sprite);
		var textureSprite = control as dfTextureSprite;
		if (textureSprite != null && textureSprite.Texture != null)
			sb.AppendFormat(" texture={0}", textureSprite.Texture.name);
		if (!control.IsEnabled)
			sb.Append(" disabled");
		if (!control.IsInteractive)
			sb.Append(" noninteractive");
		sb.AppendLine();
		foreach (var child in control.Controls)
			Describe(child, depth + 1, sb);
	}

	/// <summary>The most derived public string property called name, read safely.</summary>
	private static string StringProperty(object target, string name)
	{
		for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (p == null || p.PropertyType != typeof(string) || p.GetIndexParameters().Length != 0 || !p.CanRead)
				continue;
			try
			{
				return (string)p.GetValue(target, null);
			}
			catch (TargetInvocationException)
			{
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// The topmost visible, enabled, interactive control under the GUI point, or null. While a
	/// modal control is pushed only its subtree can be hit.
	/// </summary>
	public dfControl HitTest(Vector2 guiPoint)
	{
		var modal = GetModalControl();
		if (modal != null)
			return HitTest(modal, guiPoint);
		var controls = Controls;
		for (int i = controls.Count - 1; i >= 0; i--)
		{
			var hit = HitTest(controls[i], guiPoint);
			if (hit != null)
				return hit;
		}
		return null;
	}

	private static dfControl HitTest(dfControl control, Vector2 point)
	{
		if (!control.IsVisible || !control.IsEnabled || !control.enabled || !control.gameObject.activeInHierarchy)
			return null;
		bool inside = control.ContainsPoint(point);
		if (control.ClipChildren && !inside)
			return null;
		var children = control.Controls;
		for (int i = children.Count - 1; i >= 0; i--)
		{
			var hit = HitTest(children[i], point);
			if (hit != null)
				return hit;
		}
		return inside && control.IsInteractive ? control : null;
	}

	#endregion

	#region Modal stack

	public static void PushModal(dfControl control)
	{
		PushModal(control, null);
	}

	/// <summary>Only control's subtree takes input until PopModal; callback runs when it is popped.</summary>
	public static void PushModal(dfControl control, ModalPoppedCallback callback)
	{
		if (control == null)
			throw new ArgumentNullException("control");
		modalStack.Add(new ModalEntry { control = control, callback = callback });
	}

	public static dfControl PopModal()
	{
		if (modalStack.Count == 0)
			throw new InvalidOperationException("No modal control has been pushed");
		var entry = modalStack[modalStack.Count - 1];
		modalStack.RemoveAt(modalStack.Count - 1);
		if (entry.callback != null)
			entry.callback(entry.control);
		return entry.control;
	}

	/// <summary>The control on top of the modal stack, skipping destroyed ones; null if none.</summary>
	public static dfControl GetModalControl()
	{
		while (modalStack.Count > 0 && modalStack[modalStack.Count - 1].control == null)
			modalStack.RemoveAt(modalStack.Count - 1);
		return modalStack.Count == 0 ? null : modalStack[modalStack.Count - 1].control;
	}

	#endregion
}

/// <summary>
/// Each Update (only while enabled) reads Input.touches: a touch that begins presses the control
/// under it (MouseDown); moves go to the pressed control (MouseMove); when it ends the pressed
/// control gets MouseUp, and Click if the touch ends over it and it did not move on the screen
/// meanwhile (a scroll panel dragged it along). A touch first seen as ended presses
/// and clicks at once. Events bubble to the parents until used, and are signalled to the
/// MonoBehaviours of controls with AllowSignalEvents.
/// </summary>
public class dfInputManager : MonoBehaviour
{
	private class Press
	{
		public dfControl control;
		public Vector2 lastPosition;
		public Vector2 startPlace;
	}

	private bool useMouse = true;
	private bool useTouch = true;
	private readonly Dictionary<int, Press> presses = new Dictionary<int, Press>();

	public bool UseMouse
	{
		get { return useMouse; }
		set { useMouse = value; }
	}

	public bool UseTouch
	{
		get { return useTouch; }
		set { useTouch = value; }
	}

	public void Update()
	{
		if (!enabled || !useTouch)
		{
			presses.Clear();
			return;
		}
		var manager = GetComponent<dfGUIManager>();
		if (manager == null)
			return;
		foreach (var touch in Input.touches)
			ProcessTouch(manager, touch.fingerId, touch.phase, manager.ScreenToGui(touch.position));
	}

	private void ProcessTouch(dfGUIManager manager, int fingerId, TouchPhase phase, Vector2 position)
	{
		Press press;
		presses.TryGetValue(fingerId, out press);
		if (press != null && press.control == null)
		{
			presses.Remove(fingerId);
			press = null;
		}
		switch (phase)
		{
			case TouchPhase.Began:
			{
				var hit = manager.HitTest(position);
				if (hit == null)
				{
					presses.Remove(fingerId);
					return;
				}
				presses[fingerId] = new Press { control = hit, lastPosition = position, startPlace = hit.GetAbsolutePosition() };
				hit.OnMouseDown(new dfMouseEventArgs(hit, dfMouseButtons.Left, 0, position));
				break;
			}
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
			{
				if (press == null || position == press.lastPosition)
					return;
				var args = new dfMouseEventArgs(press.control, dfMouseButtons.Left, 0, position);
				args.MoveDelta = position - press.lastPosition;
				press.lastPosition = position;
				press.control.OnMouseMove(args);
				break;
			}
			case TouchPhase.Ended:
			{
				presses.Remove(fingerId);
				var hit = manager.HitTest(position);
				var pressed = press != null ? press.control : hit;
				if (pressed == null)
					return;
				if (press == null)
					pressed.OnMouseDown(new dfMouseEventArgs(pressed, dfMouseButtons.Left, 0, position));
				else if (position != press.lastPosition)
				{
					var move = new dfMouseEventArgs(pressed, dfMouseButtons.Left, 0, position);
					move.MoveDelta = position - press.lastPosition;
					pressed.OnMouseMove(move);
				}
				pressed.OnMouseUp(new dfMouseEventArgs(pressed, dfMouseButtons.Left, 0, position));
				if (hit == pressed && (press == null || pressed.GetAbsolutePosition() == press.startPlace))
					pressed.OnClick(new dfMouseEventArgs(pressed, dfMouseButtons.Left, 1, position));
				break;
			}
			case TouchPhase.Canceled:
			{
				presses.Remove(fingerId);
				if (press != null)
					press.control.OnMouseUp(new dfMouseEventArgs(press.control, dfMouseButtons.Left, 0, position));
				break;
			}
		}
	}
}
