/// <summary>
/// Defines how to scale the controls when the UI is 
/// rendered to a higher-resolution screen
/// </summary>
public enum dfTextScaleMode
{
	/// <summary>
	/// Text is not rendered at higher resolutions, which can cause the 
	/// interface to appear too small on high-resolution screens
	/// </summary>
	None,

	/// <summary>
	/// Text is rendered at the size specified in the AtlasSettings for 
	/// the text atlas, so that the text will remain the same size relative
	/// to the actual size of the screen, resulting in smaller controls on screen 
	/// that have the same size as if the game had been designed for lower-resolution 
	/// displays.
	/// </summary>
	ControlSize,

	/// <summary>
	/// Text is rendered at the native resolution of the screen, at the size
	/// specified in the AtlasSettings for the text atlas, which will result in the 
	/// text controls always having the same size on screen, regardless of the 
	/// screen resolution. As such, the text will be larger on higher-resolution 
	/// displays so that the controls do not appear too small.
	/// </summary>
	ScreenResolution

}
