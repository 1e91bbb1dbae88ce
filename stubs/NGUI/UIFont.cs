// Stand-in for the NGUI asset's bitmap font (UIFont, BMFont, BMGlyph): the font's glyph
// rectangles (pixels, y down from the top of the font's area) on its texture, and the area of the
// texture the font takes (uvRect, 0..1).
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	/// <summary>The glyphs.</summary>
	public BMFont bmFont = new BMFont();
	/// <summary>The picture holding the glyphs; read pixel by pixel, so it must be readable.</summary>
	public Texture2D texture;
	/// <summary>The part of the texture the font takes, in 0..1 texture coordinates.</summary>
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

[System.Serializable]
public class BMFont
{
	public List<BMGlyph> glyphs = new List<BMGlyph>();

	/// <summary>The glyph of a character code, or null.</summary>
	public BMGlyph GetGlyph(int index) { return GetGlyph(index, false); }

	/// <summary>The glyph of a character code; with createIfMissing a blank one is added when there is none.</summary>
	public BMGlyph GetGlyph(int index, bool createIfMissing)
	{
		BMGlyph g = glyphs.Find(x => x.index == index);
		if (g == null && createIfMissing)
		{
			g = new BMGlyph();
			g.index = index;
			glyphs.Add(g);
		}
		return g;
	}
}

[System.Serializable]
public class BMGlyph
{
	/// <summary>The character code.</summary>
	public int index;
	/// <summary>The glyph's rectangle in pixels from the top left of the font's area.</summary>
	public int x, y, width, height;
}
