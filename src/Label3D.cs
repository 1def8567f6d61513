using UnityEngine;
using System;

/// <summary>
/// Wraps a TextMesh that must sit on the first child of this object; Awake fails without that
/// child.
/// </summary>
public class Label3D : MonoBehaviour
{
	private TextMesh textMesh;
	
	#region Unity Events
	private void Awake() {
		textMesh = transform.GetChild(0).GetComponent<TextMesh>();
	}
	#endregion
	
	#region Public properties
	/// <summary>
	/// Configures a label. The text mesh of the first child holds the 3D text.
	/// </summary>
	/// <param name="go">GameObject, must be labelled with Label3D component</param>
	/// <param name="text">Text. If null, text is not modified</param>
	/// <param name="font">Font. If null, font is not modified</param>
	/// <param name="alignment">Alignment. If null, alignment is not modified</param>
	/// <param name="anchor">Anchor. If null, anchor is not modified</param>
	public static void Setup(UnityEngine.GameObject go, string text = null, Font font = null, TextAlignment? alignment = null, TextAnchor? anchor = null) {
		// Throws instead of adding the component, because Label3D needs that child TextMesh to
		// exist beforehand.
		Label3D label = go.GetComponent<Label3D>();
		if (label == null) {
			throw new ArgumentException("Provided GameObject must have Label3D component");
		}
		if (text != null) {
			label.Text = text;
		}
		if (font != null) {
			label.Font = font;
		}
		// Nullable parameters let callers change one setting and leave the others as they are.
		if (alignment != null) {
			label.Alignment = (TextAlignment)alignment;
		}
		if (anchor != null) {
			label.Anchor = (TextAnchor)anchor;
		}
	}
	
	/// <summary>
	/// Gets the alignment.
	/// </summary>
	/// <value>The alignment.</value>
	public TextAlignment Alignment {
		get {
			return textMesh.alignment; 
		}
		set {
			textMesh.alignment = value; 
		}
	}
	
	/// <summary>
	/// Gets the anchor.
	/// </summary>
	/// <value>The anchor.</value>
	public TextAnchor Anchor {
		get {
			return textMesh.anchor; 
		}
		set {
			textMesh.anchor = value; 
		}
	}
	
	/// <summary>
	/// Gets the font.
	/// </summary>
	/// <value>The font.</value>
	public Font Font {
		get {
			return textMesh.font; 
		}
		set {
			textMesh.font = value; 
		}
	}
	
	/// <summary>
	/// Gets the text.
	/// </summary>
	/// <value>The text.</value>
	public string Text {
		get {
			return textMesh.text; 
		}
		set {
			textMesh.text = value; 
		}
	}
	#endregion
}
