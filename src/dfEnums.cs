using System;

using UnityEngine;

/// <summary>
/// Defimes the orientation for controls that support this feature
/// </summary>
public enum dfControlOrientation
{
	/// <summary>
	/// dfFillDirection repeats these names with the same values, 0 and 1, but the two types are
	/// distinct and need a cast between them.
	/// </summary>
	Horizontal,
	Vertical
}


/// <summary>
/// Available flags for controlling the anchoring behavior of the control - 
/// these flags allow the control to automatically adjust its size and position
/// as its outer bounds are relaced by the parent control (if any)
/// </summary>
[Flags]
public enum dfAnchorStyle
{
	/// <summary>Keeps the control anchored to the top of the parent's outer bounds</summary>
	Top = 0x0001,
	/// <summary>Keeps the control anchored to the bottom of the parent's outer bounds</summary>
	Bottom = 0x0002,
	/// <summary>Keeps the control anchored to the left side of the parent's outer bounds</summary>
	Left = 0x0004,
	/// <summary>Keeps the control anchored to the right side of the parent's outer bounds</summary>
	Right = 0x0008,
	/// <summary>A shorthand to specify anchoring to all four sides of the parent's outer bounds</summary>
	All = 0x000f,
	/// <summary>Ensures that the control remains horizontally centered with respect to the parent</summary>
	CenterHorizontal = 0x0040,
	/// <summary>Ensures that the control remains vertically centered with respect to the parent</summary>
	CenterVertical = 0x0080,
	/// <summary>Control position updates will be proportional to change in parent dimensions</summary>
	Proportional = 0x0100,
	/// <summary>Anchoring is disabled. Control position remains the same, regardless of parent size or position</summary>
	None = 0x0000
}

/// <summary>
/// Available flags for defining how a control should be cropped if it extends
/// past the bounds of its designated clipping rectangle.
/// </summary>
public enum dfClippingMethod
{

	/// <summary>
	/// Crop based on the mesh bounds (Pixel-level, unaffected by rotation)
	/// </summary>
	Software,

	/// <summary>
	/// Crop based on width or height (Affected by rotation)
	/// </summary>
	Shader

}

/// <summary>
/// Internal enum used to determine how playback of a tween is to occur
/// </summary>
public enum dfPlayDirection
{
	/// <summary>Forward</summary>
	Forward,
	/// <summary>Reverse</summary>
	Reverse
}

/// <summary>
/// For controls that support displaying
/// progress, this enum specifies the direction
/// the control fills with progress
/// </summary>
public enum dfFillDirection
{
	Horizontal,
	Vertical
}

/// <summary>
/// Specifies how a progress control displays its progress
/// </summary>
public enum dfProgressFillMode
{
	/// <summary>
	/// Stretch is 0, so an unset field of this type gets it.
	/// </summary>
	Stretch,
	Fill
}

/// <summary>
/// Pivot point for content positioned / aligned within a parent
/// </summary>
public enum dfPivotPoint
{
	/// <summary>Top Left</summary>
	TopLeft,
	/// <summary>Top Center</summary>
	TopCenter,
	/// <summary>Top Right</summary>
	TopRight,
	/// <summary>Middle Left</summary>
	MiddleLeft,
	/// <summary>Middle Center</summary>
	MiddleCenter,
	/// <summary>Middle Right</summary>
	MiddleRight,
	/// <summary>Bottom Left</summary>
	BottomLeft,
	/// <summary>Bottom Center</summary>
	BottomCenter,
	/// <summary>Bottom Right</summary>
	BottomRight
}

/// <summary>
/// Available loop behaviors for playing a tween
/// </summary>
public enum dfTweenLoopType
{
	/// <summary>Execute tween once</summary>
	Once,
	/// <summary>Tween will play continually until explicitly stopped</summary>
	Loop,
	/// <summary>Tween will reverse direction each time the terminal value is reached</summary>
	PingPong
}

/// <summary>
/// Defines the status of a tween animation
/// </summary>
public enum dfTweenState
{
	/// <summary>Tween has been stopped and has been returned to its starting state</summary>
	Stopped,
	/// <summary>Tween is currently paused</summary>
	Paused,
	/// <summary>Tween is currently playing</summary>
	Playing,
	/// <summary>Tween has been started but has not yet been updated</summary>
	Started
}

/// <summary>
/// Flags can combine: FlipHorizontal | FlipVertical = 3 flips both axes. None, 0, flips nothing.
/// </summary>
[Flags]
public enum dfSpriteFlip
{
	None = 0x00000000,
	FlipHorizontal = 0x00000001,
	FlipVertical = 0x00000002
}

/// <summary>
/// Top is 0 and the default. dfMarkupVerticalAlign lists Baseline first, so the two cannot be cast
/// into each other.
/// </summary>
public enum dfVerticalAlignment
{
	/// <summary>
	/// Content is vertically aligned to the control's top edge
	/// </summary>
	Top,

	/// <summary>
	/// Content is vertically aligned to the center of the control
	/// </summary>
	Middle,

	/// <summary>
	/// Content is vertically aligned to the control's bottom edge
	/// </summary>
	Bottom

}

/// <summary>
/// Mouse buttons that are pressed
/// </summary>
[Flags]
public enum dfMouseButtons
{
	/// <summary>
	/// Bits 1, 2 and 4 let held buttons combine, e.g. Left | Right = 3. Test with &amp;, not ==.
	/// </summary>
	None = 0x0000,
	Left = 0x0001,
	Right = 0x0002,
	Middle = 0x0004
}

/// <summary>
/// Result of an intersection test
/// </summary>
public enum dfIntersectionType
{
	/// <summary>
	/// None is 0, the default for an unset result.
	/// </summary>
	None,
	Inside,
	Intersecting
}

/// <summary>
/// Determines when the on-screen keyboard is shown on mobile devices
/// </summary>
public enum dfMobileKeyboardTrigger
{
	/// <summary>
	/// Manual is the zero value, so an unset field gets it.
	/// </summary>
	Manual,
	ShowOnFocus,
	ShowOnClick
}
