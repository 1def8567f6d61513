using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

#region Event delegates


#endregion

#region Extra delegate types

/// <summary>
/// Interface representing a DataBinding component
/// </summary>
public interface IDataBindingComponent
{

	/// <summary>
	/// Gets whether this component is bound
	/// </summary>
	bool IsBound { get; }

	/// <summary>
	/// Bind data to Control
	/// </summary>
	void Bind();

	/// <summary>
	/// Unbind data from Control
	/// </summary>
	void Unbind();

}

/// <summary>
/// Interface representing classes that support multi-touch
/// input data, e.g. mobile platforms
/// </summary>
public interface IDFTouchInputSource
{

	/// <summary>Gets the count of current active touches</summary>
	int TouchCount { get; }

	/// <summary>Gets the touches</summary>
	IList<dfTouchInfo> Touches { get; }

	/// <summary>Called every frame to update the touch data</summary>
	void Update();

	/// <summary>Returns a specific touch event based on a touch ID</summary>
	dfTouchInfo GetTouch( int index );

}

/// <summary>
/// Classes that render text should implement this interface to provide
/// information about their text world-to-screen transformations, which
/// is used, for example, when rendering to higher resolutions than the 
/// atlas was originally defined on.
/// </summary>
public interface IRendersText
{
	/// <summary>
	/// Called by implementers to refresh font and scaling data. The interface summary above ties
	/// this to rendering at resolutions other than the atlas's.
	/// </summary>
	void UpdateFontInfo();
}

/// <summary>
/// Defines the state of a drag-drop operation
/// </summary>
public enum dfDragDropState
{
	/// <summary>Not Dragging</summary>
	None,
	/// <summary>Drag-drop operation is current</summary>
	Dragging,
	/// <summary>Droppable control was located under the mouse cursor when the drop occurred</summary>
	Dropped,
	/// <summary>Drag not permitted by underlying Source Data</summary>
	Denied,
	/// <summary>Drag was cancelled by the user before reaching a drop target</summary>
	Cancelled,
	/// <summary>Drag was cancelled because there was no possible drop target at the time the drop occurred</summary>
	CancelledNoTarget
}

/// <summary>
/// Implemented by controls that can be added to virtual scrolling lists (such as dfListbox)
/// </summary>
public interface IDFVirtualScrollingTile
{

	/// <summary>Gets or sets the index of the virtual item this tile represents</summary>
	int VirtualScrollItemIndex { get; set; }

	/// <summary>This method is invoked automatically to notify the tile that it must 
	/// update itself to reflect the specified backing list item</summary>
	void OnScrollPanelItemVirtualize( object backingListItem );

	/// <summary>Returns the dfControl instance that is the root of the tile</summary>
	dfPanel GetDfPanel();

}

/// <summary>
/// Provides keyboard, axis and mouse input to the user interface
/// </summary>
public interface IInputAdapter
{

	#region Methods

	/// <summary>
	/// The method names follow UnityEngine.Input, so a pass-through adapter can forward each call
	/// to the Input method of the same name.
	/// </summary>
	bool GetKeyDown( KeyCode key );

	bool GetKeyUp( KeyCode key );
	
	/// <summary>
	/// When forwarded to Input.GetAxis, the name must be an axis configured in Unity's Input
	/// Manager, or Unity throws.
	/// </summary>
	float GetAxis( string axisName );

	/// <summary>
	/// Returns a Vector2, while Unity's Input.mousePosition is a Vector3, so a forwarding adapter
	/// drops z.
	/// </summary>
	Vector2 GetMousePosition();

	/// <summary>
	/// The Down and Up variants name single-frame transitions, while this one names the held state.
	/// The button argument is an index, not a dfMouseButtons flag.
	/// </summary>
	bool GetMouseButton( int button );

	bool GetMouseButtonDown( int button );

	bool GetMouseButtonUp( int button );

	#endregion

}

/// <summary>
/// Defines multiple renderdata, for a each particular type of user control.
/// </summary>
public interface IDFMultiRender
{
	/// <summary>
	/// Return dfData list must be cached internally by the implementation.
	/// </summary>
	dfList<dfRenderData> RenderMultiple();
}

/// <summary>
/// Poolable objects
/// </summary>
public interface IPoolable
{
	/// <summary>
	/// Release takes no arguments, so each poolable object must return itself to its pool.
	/// </summary>
	void Release();
}

/// <summary>
/// Interface for hosting dfControl controls
/// </summary>
public interface IDFControlHost
{

	/// <summary>
	/// Creates a new control of the specified type and adds it to this control's children
	/// </summary>
	/// <typeparam name="T">The type of control to create</typeparam>
	T AddControl<T>() where T : dfControl;

	/// <summary>
	/// Creates a new control of the specified type and adds it to this control's children
	/// </summary>
	/// <param name="controlType">The type of control to create</param>
	dfControl AddControl( System.Type controlType );

	/// <summary>
	/// Adds the specified control as a child of this control
	/// </summary>
	/// <param name="child">The dfControl to add as a child control</param>
	void AddControl( dfControl child );

	/// <summary>
	/// Instantiates a dfControl prefab and adds it to this control's children
	/// </summary>
	/// <param name="prefab">A prefab that has a dfControl attached to it</param>
	/// <returns>The dfControl that was added to this control's children</returns>
	dfControl AddPrefab( GameObject prefab );

}

/// <summary>
/// Interface representing an observable value (ie; a value
/// that allows other objects to monitor changes on it)
/// </summary>
public interface IObservableValue
{

	/// <summary>
	/// Gets the value of the observable property
	/// </summary>
	object Value { get; }

	/// <summary>
	/// Gets whether the value has been changed since the
	/// last time it was observed
	/// </summary>
	bool HasChanged { get; }

}

/// <summary>
/// Interface representing an object that supports UI injection, i.e.
/// that allows content to be added to a GUI control
/// </summary>
public interface IUIContainer
{

	/// <summary>
	/// Returns the object that is marked as the content container, or 
	/// null if there is no content container.
	/// </summary>
	GameObject ContentContainer { get; }

	/// <summary>
	/// Returns the content container position, or Vector2.zero, if
	/// no content container is set.
	/// </summary>
	Vector2 ContainerPosition { get; }

	/// <summary>
	/// Returns the content container size, or Vector2.zero, if
	/// no content container is set
	/// </summary>
	Vector2 ContainerSize { get; }

}

#endregion
