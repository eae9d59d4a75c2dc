// Stand-in for NGUI's UILabel: a text widget. Keeps the text (field "mText") and its font settings.
using UnityEngine;

/// <summary>
/// Only stores these values: nothing is measured, wrapped or drawn, so overflowMethod changes no
/// layout.
/// </summary>
public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	UIFont mFont;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { mSpacingX = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; }
	}
}
