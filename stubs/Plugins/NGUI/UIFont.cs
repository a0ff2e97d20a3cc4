// Replaces NGUI 2.x UIFont: a bitmap font's size, material and the printed size of a text.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	[SerializeField] Material mMat;
	[SerializeField] int mSize = 20;

	public Material material { get { return mMat; } }

	// Pixel height of a line.
	public int size { get { return mSize; } }

	// Size of the printed text in multiples of the font size (as NGUI gives it: the label's scale turns it into pixels).
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = StripSymbols(text);
		string[] lines = text.Split('\n');
		float maxX = 0f;
		foreach (string line in lines) maxX = Mathf.Max(maxX, LineWidth(line));
		return new Vector2(maxX, lines.Length);
	}

	// Glyph advance relative to the font size: full-width (CJK) glyphs are square, the others half as wide.
	internal static float GlyphWidth(char c)
	{
		return c >= 0x2E80 ? 1f : 0.5f;
	}

	internal static float LineWidth(string line)
	{
		float x = 0f;
		foreach (char c in line) x += GlyphWidth(c);
		return x;
	}

	// Removes NGUI colour symbols: [rrggbb] and [-].
	internal static string StripSymbols(string text)
	{
		if (text == null) return text;
		System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
		for (int i = 0; i < text.Length; ++i)
		{
			if (text[i] == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 7; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; ++i)
			if (!System.Uri.IsHexDigit(s[i])) return false;
		return true;
	}
}
