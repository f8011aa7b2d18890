// Stand-in for NGUI (UI kit; the project uses its UI* classes renamed NGUI*): the widget family
// (NGUIWidget and its Pivot, NGUILabel, NGUISprite and the sliced/tiled/filled sprites, NGUITexture).
// Widgets keep what is set; nothing is drawn. A widget's size in this NGUI generation is its transform scale.
using System;
using UnityEngine;

public class NGUIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual Material material { get; set; }
	public virtual Texture mainTexture { get; set; }

	// Snaps the widget to whole pixels: integer size (scale), integer position, z scale 1.
	public virtual void MakePixelPerfect()
	{
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3((float)Math.Round(s.x), (float)Math.Round(s.y), 1f);
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z));
	}
}

public class NGUILabel : NGUIWidget
{
	// Average glyph advance as a fraction of the font size, used to measure printed text.
	const float kGlyphWidth = 0.5f;

	[SerializeField] string mText = "";
	public int fontSize = 16;
	public int lineWidth;			// wrap width in pixels; 0 = no wrapping
	public Color effectColor = Color.black;
	public Pivot alignment = Pivot.Center;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Printed size in units of the font size: x = widest line, y = number of printed lines (colour codes excluded).
	public Vector2 relativeSize
	{
		get
		{
			int perLine = (lineWidth > 0 && fontSize > 0) ? Math.Max(1, (int)(lineWidth / (fontSize * kGlyphWidth))) : 0;
			float w = 0f, h = 0f;
			foreach (string raw in NGUITools.StripSymbols(mText).Split('\n'))
			{
				int n = raw.TrimEnd('\r').Length;
				if (perLine > 0 && n > perLine) { h += (n + perLine - 1) / perLine; n = perLine; }
				else h += 1f;
				w = Math.Max(w, n * kGlyphWidth);
			}
			return new Vector2(w, h);
		}
	}
}

public class NGUISprite : NGUIWidget
{
	[SerializeField] string mSpriteName = "";
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class NGUISlicedSprite : NGUISprite { }

public class NGUITiledSprite : NGUISlicedSprite { }

public class NGUIFilledSprite : NGUISprite
{
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class NGUITexture : NGUIWidget { }
