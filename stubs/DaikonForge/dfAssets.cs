// Stand-in for Daikon Forge GUI (dfGUI): dfAtlas and the fonts, components on Resources prefabs
// ("UI/UIAtlas", "UI/WalibiHolland-32", ...). No textures or glyphs: an atlas knows the sprites
// listed in Items (given in prefab lines through Sprites; any other name gives a zero-size
// sprite), and a font measures text at a fixed pitch of half its line height per character.
using System.Collections.Generic;
using UnityEngine;

public class dfAtlas : MonoBehaviour
{
	/// <summary>The sprites with known sizes; names not listed still resolve, with a zero size.</summary>
	public List<ItemInfo> Items = new List<ItemInfo>();

	public class ItemInfo
	{
		public string name;
		public Vector2 sizeInPixels;
		public Rect region;
		public RectOffset border = new RectOffset();
	}

	/// <summary>The sprite called name, or null for a null or empty name.</summary>
	public ItemInfo this[string name]
	{
		get
		{
			if (string.IsNullOrEmpty(name))
				return null;
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i].name == name)
					return Items[i];
			}
			return new ItemInfo { name = name };
		}
	}

	public int Count
	{
		get { return Items.Count; }
	}

	/// <summary>
	/// The stand-in's way to give sprite sizes in prefab lines (Items can't be written there): one
	/// "name:WxH" entry per sprite, e.g. ".: dfAtlas(Sprites=nav-arrow-1:64x96, icon-play-xlarge:80x80)".
	/// Each entry adds or replaces the Items entry of that name.
	/// </summary>
	public string[] Sprites
	{
		get
		{
			var entries = new string[Items.Count];
			for (int i = 0; i < Items.Count; i++)
				entries[i] = Items[i].name + ":" + Items[i].sizeInPixels.x + "x" + Items[i].sizeInPixels.y;
			return entries;
		}
		set
		{
			foreach (var entry in value)
			{
				int colon = entry.LastIndexOf(':');
				var size = colon < 0 ? null : entry.Substring(colon + 1).Split('x');
				if (size == null || size.Length != 2)
					throw new System.FormatException("Atlas sprite entry is not name:WxH: " + entry);
				var item = new ItemInfo
				{
					name = entry.Substring(0, colon).Trim(),
					sizeInPixels = new Vector2(
						float.Parse(size[0], System.Globalization.CultureInfo.InvariantCulture),
						float.Parse(size[1], System.Globalization.CultureInfo.InvariantCulture))
				};
				Items.RemoveAll(x => x.name == item.name);
				Items.Add(item);
			}
		}
	}
}

public abstract class dfFontBase : MonoBehaviour
{
	private int fontSize = 16;

	public virtual int FontSize
	{
		get { return fontSize; }
		set { fontSize = value; }
	}

	public virtual int LineHeight
	{
		get { return FontSize; }
	}

	public dfAtlas Atlas { get; set; }

	/// <summary>Size of text in pixels at the given scale: lines of fixed-pitch characters.</summary>
	public Vector2 MeasureText(string text, float scale)
	{
		float lineHeight = LineHeight * scale;
		float charWidth = lineHeight * 0.5f;
		if (string.IsNullOrEmpty(text))
			return new Vector2(0f, lineHeight);
		var lines = text.Split('\n');
		int longest = 0;
		foreach (var line in lines)
			longest = Mathf.Max(longest, line.TrimEnd('\r').Length);
		return new Vector2(longest * charWidth, lines.Length * lineHeight);
	}

	/// <summary>Number of lines text takes when words wrap at maxWidth pixels.</summary>
	public int CountWrappedLines(string text, float scale, float maxWidth)
	{
		if (string.IsNullOrEmpty(text))
			return 1;
		float charWidth = LineHeight * scale * 0.5f;
		int maxChars = charWidth <= 0f ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt(maxWidth / charWidth));
		int count = 0;
		foreach (var rawLine in text.Split('\n'))
		{
			int lineLength = 0;
			count++;
			foreach (var word in rawLine.TrimEnd('\r').Split(' '))
			{
				int needed = lineLength == 0 ? word.Length : lineLength + 1 + word.Length;
				if (needed <= maxChars || lineLength == 0)
				{
					lineLength = needed;
					// A word longer than a line is broken over several lines.
					while (lineLength > maxChars)
					{
						count++;
						lineLength -= maxChars;
					}
				}
				else
				{
					count++;
					lineLength = word.Length;
					while (lineLength > maxChars)
					{
						count++;
						lineLength -= maxChars;
					}
				}
			}
		}
		return count;
	}
}

/// <summary>A bitmap font.</summary>
public class dfFont : dfFontBase
{
}

/// <summary>A font rendered from a TrueType font at run time.</summary>
public class dfDynamicFont : dfFontBase
{
}
