using UnityEngine;
using Assets;

namespace UI
{
	/// <summary>
	/// UI manager controls the in-game UI.
	/// </summary>
	public class UIManager
	{
		/// <summary>
		/// Created on first access to Instance; the constructor looks up "UI Root" in the scene, so
		/// the first call must come after that object exists or it throws.
		/// </summary>
		private static UIManager instance;
		private dfGUIManager guiManager;
		private dfInputManager inputManager;

		public UIManager()
		{
			var uiRootGameObject = GameObject.Find("UI Root");
			guiManager = uiRootGameObject.GetComponent<dfGUIManager>();
			// Fixing the GUI resolution makes all control positions and sizes use these units
			// regardless of the device screen.
			guiManager.FixedWidth = AssetClassificationUtil.ClassifiedScreenWidth;
			guiManager.FixedHeight = AssetClassificationUtil.ClassifiedScreenHeight;

			inputManager = uiRootGameObject.GetComponent<dfInputManager>();
			// Mouse input is turned off at startup; only the other input paths of the
			// dfInputManager stay active.
			inputManager.UseMouse = false;
		}

		/// <summary>
		/// Singleton instance.
		/// </summary>
		/// <value>The instance.</value>
		public static UIManager Instance
		{
			get
			{
				if (instance == null) {
					instance = new UIManager();
				}
				return instance;
			}
		}

		/// <summary>
		/// Adds UI control.
		/// </summary>
		/// <returns>The control.</returns>
		public T AddControl<T>() where T : dfControl {
			return guiManager.AddControl<T>();
		}

		/// <summary>
		/// Translates world space position to GUI space position.
		/// </summary>
		/// <returns>The position in GUI space.</returns>
		/// <param name="position">World space position.</param>
		public static Vector3 WorldPointToGUI(Vector3 position)
		{
			// The screen depth from WorldToScreenPoint is dropped, so the result always has z = 0.
			var guiPos = Instance.guiManager.ScreenToGui(Camera.main.WorldToScreenPoint(position));
			return new Vector3(guiPos.x, guiPos.y, 0);
		}

		/// <summary>
		/// Translates GUI space position to world space position.
		/// </summary>
		public static Vector3 GUIPointToWorld(Vector3 position)
		{
			var guiScreenSize = Instance.guiManager.GetScreenSize();
			// GUI space has y growing downward while screen space has y growing upward; for a
			// 768-high screen, GUI y 100 becomes screen y 668. z is passed through as the camera
			// distance for ScreenToWorldPoint.
			var scale = new Vector2(Screen.width / guiScreenSize.x, Screen.height / guiScreenSize.y);
			var flippedGuiPoint = new Vector3(position.x * scale.x, Screen.height - position.y * scale.y, position.z);
			return Camera.main.ScreenToWorldPoint(flippedGuiPoint);
		}

		/// <summary>
		/// Stops forwarding GUI input to the toplevel control, and release modal status.
		/// </summary>
		/// <remarks>This method should always be called after PushModal.</remarks>
		public void PopModal()
		{
			dfGUIManager.PopModal();
		}

		/// <summary>
		/// Starts forwarding GUI input to the given control. 
		/// This causes clicks to control outside the modal to be ignored, and enter/escape keys in the modal cause the "Click" event to be raised on the toplevel control.
		/// </summary>
		/// <param name="control">Toplevel control for modal.</param>
		/// <param name="callback">Callback to be invoked once the modal has been popped.</param>
		public void PushModal(dfControl control, dfGUIManager.ModalPoppedCallback callback = null)
		{
			dfGUIManager.PushModal(control, callback);
		}

		/// <summary>
		/// Gets or sets a value indicating whether user input via event system is enabled.
		/// </summary>
		/// <value><c>true</c> if event system input is enabled; otherwise, <c>false</c>.</value>
		public bool IsInputEnabled
		{
			// Disabling the component stops all event-system input to dfGUI controls, not just
			// mouse input.
			get { return inputManager.enabled; }
			set { inputManager.enabled = value; }
		}
	}
}
