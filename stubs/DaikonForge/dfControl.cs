// Stand-in for Daikon Forge GUI (dfGUI): dfControl, the base of every control. No rendering.
// The control tree follows the Transform hierarchy: a control's Parent is the dfControl on its
// transform's parent, its Controls are the dfControls on its child transforms ordered by ZOrder.
// RelativePosition is in GUI pixels from the parent's top-left corner, y down.
using System;
using System.Collections.Generic;
using UnityEngine;

public class dfControl : MonoBehaviour
{
	private Vector3 relativePosition;
	private Vector2 size;
	private dfPivotPoint pivot = dfPivotPoint.TopLeft;
	private dfAnchorStyle anchor = dfAnchorStyle.Top | dfAnchorStyle.Left;
	private bool isVisible = true;
	private bool isEnabled = true;
	private bool isInteractive = true;
	private bool allowSignalEvents = true;
	private bool clipChildren;
	private float opacity = 1f;
	private Color32 color = new Color32(255, 255, 255, 255);
	private Color32 disabledColor = new Color32(255, 255, 255, 255);
	private string tooltip;
	private int zorder = -1;
	private int layoutSuspended;

	#region Events

	public event MouseEventHandler Click;
	public event ChildControlEventHandler ControlAdded;
	public event ChildControlEventHandler ControlRemoved;

	#endregion

	#region Unity messages

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnDestroy()
	{
	}

	#endregion

	#region Tree

	/// <summary>The control this one is a child of (null for a top-level control).</summary>
	public dfControl Parent
	{
		get { return ControlOn(transform.parent); }
	}

	/// <summary>Same as Parent; the name subclasses use.</summary>
	protected internal dfControl parent
	{
		get { return Parent; }
	}

	/// <summary>The child controls, lowest ZOrder first.</summary>
	public IList<dfControl> Controls
	{
		get { return ControlsUnder(transform); }
	}

	public T AddControl<T>() where T : dfControl
	{
		return (T)AddControl(typeof(T));
	}

	public dfControl AddControl(Type controlType)
	{
		var child = CreateControl(controlType, transform);
		Adopt(child);
		return child;
	}

	/// <summary>A new control of that type on its own object below parent, on parent's layer.</summary>
	internal static dfControl CreateControl(Type controlType, Transform parent)
	{
		if (!typeof(dfControl).IsAssignableFrom(controlType))
			throw new InvalidCastException(controlType.Name + " is not a dfControl");
		var go = new GameObject(controlType.Name);
		go.layer = parent.gameObject.layer;
		go.transform.parent = parent;
		return (dfControl)go.AddComponent(controlType);
	}

	public void AddControl(dfControl child)
	{
		if (child == null)
			throw new ArgumentNullException("child");
		if (child == this)
			throw new InvalidOperationException("A control cannot be added to itself");
		if (child.transform.parent == transform && child.zorder >= 0)
			return;
		var oldParent = child.Parent;
		// As a reparented transform keeps its world place, a control moved from another parent keeps its screen place.
		bool keepPlace = child.transform.parent != null;
		Vector2 place = child.GetAbsolutePosition();
		if (oldParent != null && oldParent != this)
			oldParent.RemoveControl(child);
		child.transform.parent = transform;
		if (keepPlace)
		{
			Vector2 mine = GetAbsolutePosition();
			child.RelativePosition = new Vector3(place.x - mine.x, place.y - mine.y, child.relativePosition.z);
		}
		Adopt(child);
	}

	public void RemoveControl(dfControl child)
	{
		if (child == null || child.transform.parent != transform)
			return;
		child.transform.parent = null;
		child.zorder = -1;
		OnControlRemoved(child);
	}

	private void Adopt(dfControl child)
	{
		child.zorder = NextZOrder(transform, child);
		OnControlAdded(child);
	}

	protected internal virtual void OnControlAdded(dfControl child)
	{
		if (ControlAdded != null)
			ControlAdded(this, child);
		OnChildLayoutChanged(child);
	}

	protected internal virtual void OnControlRemoved(dfControl child)
	{
		if (ControlRemoved != null)
			ControlRemoved(this, child);
		OnChildLayoutChanged(child);
	}

	/// <summary>Finds a descendant by GameObject name, depth first in ZOrder.</summary>
	public dfControl Find(string name)
	{
		return Find<dfControl>(name);
	}

	/// <summary>The control itself when it has that name, else the nearest descendant of that name.</summary>
	public T Find<T>(string name) where T : dfControl
	{
		if (this.name == name && this is T)
			return (T)(dfControl)this;
		var controls = Controls;
		for (int i = 0; i < controls.Count; i++)
		{
			var found = controls[i] as T;
			if (found != null && controls[i].name == name)
				return found;
		}
		for (int i = 0; i < controls.Count; i++)
		{
			var found = controls[i].Find<T>(name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>Index among the siblings; higher is drawn (and hit) above lower.</summary>
	public int ZOrder
	{
		get { return zorder; }
		set
		{
			var siblings = ControlsUnder(transform.parent);
			siblings.Remove(this);
			int index = Mathf.Clamp(value, 0, siblings.Count);
			siblings.Insert(index, this);
			for (int i = 0; i < siblings.Count; i++)
				siblings[i].zorder = i;
			NotifyParentLayout();
		}
	}

	public void BringToFront()
	{
		ZOrder = int.MaxValue;
	}

	public void SendToBack()
	{
		ZOrder = 0;
	}

	public dfGUIManager GetManager()
	{
		for (var t = transform; t != null; t = t.parent)
		{
			var manager = t.GetComponent<dfGUIManager>();
			if (manager != null)
				return manager;
		}
		return null;
	}

	internal static dfControl ControlOn(Transform t)
	{
		return t == null ? null : t.GetComponent<dfControl>();
	}

	/// <summary>The dfControls on the child transforms of t, lowest ZOrder first.</summary>
	internal static List<dfControl> ControlsUnder(Transform t)
	{
		var list = new List<dfControl>();
		if (t == null)
			return list;
		for (int i = 0; i < t.childCount; i++)
		{
			var control = t.GetChild(i).GetComponent<dfControl>();
			if (control != null)
				list.Add(control);
		}
		// Stable: equal ZOrders keep transform order.
		var keyed = new List<KeyValuePair<int, dfControl>>();
		for (int i = 0; i < list.Count; i++)
			keyed.Add(new KeyValuePair<int, dfControl>(i, list[i]));
		keyed.Sort((a, b) =>
		{
			int c = a.Value.zorder.CompareTo(b.Value.zorder);
			return c != 0 ? c : a.Key.CompareTo(b.Key);
		});
		for (int i = 0; i < keyed.Count; i++)
			list[i] = keyed[i].Value;
		return list;
	}

	internal static int NextZOrder(Transform parentTransform, dfControl child)
	{
		int max = -1;
		foreach (var sibling in ControlsUnder(parentTransform))
		{
			if (sibling != child && sibling.zorder > max)
				max = sibling.zorder;
		}
		return max + 1;
	}

	#endregion

	#region Layout

	public Vector3 RelativePosition
	{
		get { return relativePosition; }
		set
		{
			if (relativePosition == value)
				return;
			relativePosition = value;
		}
	}

	public Vector2 Size
	{
		get { return size; }
		set
		{
			value = new Vector2(Mathf.Max(0f, value.x), Mathf.Max(0f, value.y));
			if (size == value)
				return;
			var oldSize = size;
			size = value;
			if (layoutSuspended == 0)
				PerformAnchorLayout(oldSize, value);
			var p = Parent;
			if (p != null && !p.IsLayoutSuspended)
				Center(p.size);
			OnSizeChanged();
		}
	}

	public float Width
	{
		get { return size.x; }
		set { Size = new Vector2(value, size.y); }
	}

	public float Height
	{
		get { return size.y; }
		set { Size = new Vector2(size.x, value); }
	}

	public dfPivotPoint Pivot
	{
		get { return pivot; }
		set { pivot = value; }
	}

	public dfAnchorStyle Anchor
	{
		get { return anchor; }
		set { anchor = value; }
	}

	public bool ClipChildren
	{
		get { return clipChildren; }
		set { clipChildren = value; }
	}

	public void SuspendLayout()
	{
		layoutSuspended++;
	}

	public void ResumeLayout()
	{
		if (layoutSuspended > 0)
			layoutSuspended--;
		if (layoutSuspended == 0)
			PerformLayout();
	}

	public bool IsLayoutSuspended
	{
		get { return layoutSuspended > 0; }
	}

	/// <summary>Lays out the children again (flow layouts override this).</summary>
	public virtual void PerformLayout()
	{
	}

	/// <summary>Called when a child was added, removed, resized, shown, hidden or reordered.</summary>
	internal virtual void OnChildLayoutChanged(dfControl child)
	{
	}

	private void NotifyParentLayout()
	{
		var p = Parent;
		if (p != null)
			p.OnChildLayoutChanged(this);
	}

	/// <summary>
	/// Moves and stretches the anchored children after this control changed size: Right and
	/// Bottom keep their margin, Left+Right and Top+Bottom stretch, the centre anchors centre,
	/// Proportional scales.
	/// </summary>
	private void PerformAnchorLayout(Vector2 oldSize, Vector2 newSize)
	{
		float dw = newSize.x - oldSize.x;
		float dh = newSize.y - oldSize.y;
		foreach (var child in Controls)
		{
			var a = child.anchor;
			var pos = child.relativePosition;
			var childSize = child.size;
			if ((a & dfAnchorStyle.Proportional) != 0)
			{
				if (oldSize.x > 0f && oldSize.y > 0f)
				{
					float sx = newSize.x / oldSize.x, sy = newSize.y / oldSize.y;
					pos = new Vector3(pos.x * sx, pos.y * sy, pos.z);
					childSize = new Vector2(childSize.x * sx, childSize.y * sy);
				}
			}
			else
			{
				bool left = (a & dfAnchorStyle.Left) != 0, right = (a & dfAnchorStyle.Right) != 0;
				bool top = (a & dfAnchorStyle.Top) != 0, bottom = (a & dfAnchorStyle.Bottom) != 0;
				if ((a & dfAnchorStyle.CenterHorizontal) != 0)
					pos.x = (newSize.x - childSize.x) * 0.5f;
				else if (left && right)
					childSize.x += dw;
				else if (right)
					pos.x += dw;
				if ((a & dfAnchorStyle.CenterVertical) != 0)
					pos.y = (newSize.y - childSize.y) * 0.5f;
				else if (top && bottom)
					childSize.y += dh;
				else if (bottom)
					pos.y += dh;
			}
			child.RelativePosition = pos;
			child.Size = childSize;
		}
	}

	/// <summary>A control anchored to a centre stays centred in its parent when either changes size.</summary>
	private void Center(Vector2 parentSize)
	{
		var pos = relativePosition;
		if ((anchor & dfAnchorStyle.CenterHorizontal) != 0)
			pos.x = (parentSize.x - size.x) * 0.5f;
		if ((anchor & dfAnchorStyle.CenterVertical) != 0)
			pos.y = (parentSize.y - size.y) * 0.5f;
		RelativePosition = pos;
	}

	protected internal virtual void OnSizeChanged()
	{
		NotifyParentLayout();
		Invalidate();
	}

	/// <summary>Marks the control for rebuilding; nothing is rendered here.</summary>
	public virtual void Invalidate()
	{
	}

	/// <summary>Top-left corner in GUI pixels from the screen's top-left corner.</summary>
	public Vector2 GetAbsolutePosition()
	{
		var pos = new Vector2(relativePosition.x, relativePosition.y);
		for (var p = Parent; p != null; p = p.Parent)
			pos += new Vector2(p.relativePosition.x, p.relativePosition.y);
		return pos;
	}

	/// <summary>The control's rectangle in GUI pixels (top-left origin, y down).</summary>
	public Rect GetScreenRect()
	{
		var pos = GetAbsolutePosition();
		return new Rect(pos.x, pos.y, size.x, size.y);
	}

	/// <summary>Centre of the control in GUI pixels.</summary>
	public Vector2 GetCenter()
	{
		return GetAbsolutePosition() + size * 0.5f;
	}

	/// <summary>Whether the GUI point (top-left origin) lies on the control, edges included.</summary>
	public bool ContainsPoint(Vector2 guiPoint)
	{
		var pos = GetAbsolutePosition();
		return guiPoint.x >= pos.x && guiPoint.y >= pos.y && guiPoint.x <= pos.x + size.x && guiPoint.y <= pos.y + size.y;
	}

	#endregion

	#region State

	public bool IsVisible
	{
		get { return isVisible; }
		set
		{
			if (isVisible == value)
				return;
			isVisible = value;
			OnIsVisibleChanged();
		}
	}

	public bool IsEnabled
	{
		get { return isEnabled; }
		set
		{
			if (isEnabled == value)
				return;
			isEnabled = value;
			OnIsEnabledChanged();
		}
	}

	public bool IsInteractive
	{
		get { return isInteractive; }
		set { isInteractive = value; }
	}

	/// <summary>When true, mouse events are also signalled to the MonoBehaviours on this GameObject.</summary>
	public bool AllowSignalEvents
	{
		get { return allowSignalEvents; }
		set { allowSignalEvents = value; }
	}

	public float Opacity
	{
		get { return opacity; }
		set { opacity = Mathf.Clamp01(value); }
	}

	public Color32 Color
	{
		get { return color; }
		set { color = value; }
	}

	public Color32 DisabledColor
	{
		get { return disabledColor; }
		set { disabledColor = value; }
	}

	public string Tooltip
	{
		get { return tooltip; }
		set { tooltip = value; }
	}

	/// <summary>Visible, enabled and active together with every ancestor control.</summary>
	public bool IsVisibleInTree
	{
		get
		{
			if (!gameObject.activeInHierarchy)
				return false;
			for (var c = this; c != null; c = c.Parent)
			{
				if (!c.isVisible)
					return false;
			}
			return true;
		}
	}

	protected internal virtual void OnIsVisibleChanged()
	{
		NotifyParentLayout();
	}

	protected internal virtual void OnIsEnabledChanged()
	{
	}

	#endregion

	#region Mouse events (raised by dfInputManager, bubbling to the parents)

	protected internal virtual void OnMouseDown(dfMouseEventArgs args)
	{
		Raise(null, "OnMouseDown", args);
	}

	protected internal virtual void OnMouseMove(dfMouseEventArgs args)
	{
		Raise(null, "OnMouseMove", args);
	}

	protected internal virtual void OnMouseUp(dfMouseEventArgs args)
	{
		Raise(null, "OnMouseUp", args);
	}

	protected internal virtual void OnClick(dfMouseEventArgs args)
	{
		Raise(Click, "OnClick", args);
	}

	private void Raise(MouseEventHandler handler, string signal, dfMouseEventArgs args)
	{
		if (handler != null)
			handler(this, args);
		if (allowSignalEvents && !args.Used)
			gameObject.Signal(signal, this, args);
		// Bubbles to the parent until a handler calls Use().
		if (!args.Used)
		{
			var p = Parent;
			if (p != null)
			{
				if (signal == "OnMouseDown") p.OnMouseDown(args);
				else if (signal == "OnMouseMove") p.OnMouseMove(args);
				else if (signal == "OnMouseUp") p.OnMouseUp(args);
				else p.OnClick(args);
			}
		}
	}

	#endregion
}
