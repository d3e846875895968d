// Stand-in for NGUI's widgets (UIWidget, UISprite, UISlicedSprite, UIFilledSprite, UILabel,
// UITexture) and UIAtlas: each holds its state (colour, alpha, depth, pivot, sprite, text, texture)
// and draws nothing. Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	// Sizes come from the art, and none ships: the widget keeps its scale.
	public virtual void MakePixelPerfect () { }
}

// Holds the sprites of an atlas by name; with no art shipped, an atlas has none unless added.
public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = "";
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite (string name)
	{
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return null;
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	// The part of the sprite shown, 0 to 1 (a filled sprite: bars and cool-downs).
	public float fillAmount = 1f;

	public UIAtlas.Sprite GetAtlasSprite () { return atlas != null ? atlas.GetSprite(spriteName) : null; }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite { }

// The text is kept as given, NGUI colour markup included; no wrapping is done.
public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	string mText = "";
	public Effect effectStyle = Effect.None;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public string processedText { get { return mText; } }
}

public class UITexture : UIWidget
{
	public Material material;
	public Texture mainTexture;
}
