/*
 * Describes a UI character loaded from XML: a set of named animations, each a sequence of frames,
 * plus speech sound resource paths. Each frame carries a time value and two lists of sprite names,
 * one marked visible and one marked hidden. Every array arrives through a write-only underscore
 * property whose setter wraps it in a read-only list and whose getter throws.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Configs
{
	public class UICharacterConfig
	{
		public UICharacterConfig()
		{
		}

		[XmlIgnore]
		public IList<UICharacterAnimationConfig> Animations { get; private set; }

		[XmlArray("Animations")]
		[XmlArrayItem("UICharacterAnimationConfig")]
		public UICharacterAnimationConfig[] _Animations
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { Animations = new System.Collections.ObjectModel.ReadOnlyCollection<UICharacterAnimationConfig>(value); }
		}

		[XmlIgnore]
		public IList<string> SpeechSounds { get; private set; }

		/// <summary>
		/// Each speech sound is read from a ResourcePath element inside the SpeechSounds array.
		/// </summary>
		[XmlArray("SpeechSounds")]
		[XmlArrayItem("ResourcePath")]
		public string[] _SpeechSounds
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { SpeechSounds = new System.Collections.ObjectModel.ReadOnlyCollection<string>(value); }
		}
	}

	public class UICharacterAnimationConfig
	{
		public UICharacterAnimationConfig()
		{
		}

		public string Name { get; set; }

		[XmlIgnore]
		public IList<UICharacterFrameConfig> Frames { get; private set; }

		/// <summary>
		/// No XmlArrayItem is given, so XmlSerializer expects each item element to be named after
		/// its type, UICharacterFrameConfig.
		/// </summary>
		[XmlArray("Frames")]
		public UICharacterFrameConfig[] _Frames
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { Frames = new System.Collections.ObjectModel.ReadOnlyCollection<UICharacterFrameConfig>(value); }
		}
	}

	public class UICharacterFrameConfig
	{
		public UICharacterFrameConfig()
		{
		}

		public float Time { get; set; }

		[XmlIgnore]
		public IList<string> VisibleSpriteNames { get; private set; }

		/// <summary>
		/// Without XmlArrayItem, each name is read from a child element named string, the
		/// serializer's default for that type.
		/// </summary>
		[XmlArray("VisibleSpriteNames")]
		public string[] _VisibleSpriteNames
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { VisibleSpriteNames = new System.Collections.ObjectModel.ReadOnlyCollection<string>(value); }
		}

		[XmlIgnore]
		public IList<string> HiddenSpriteNames { get; private set; }

		[XmlArray("HiddenSpriteNames")]
		public string[] _HiddenSpriteNames
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { HiddenSpriteNames = new System.Collections.ObjectModel.ReadOnlyCollection<string>(value); }
		}
	}
}
