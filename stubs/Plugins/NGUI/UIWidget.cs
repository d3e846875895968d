// Stand-in for NGUI's widgets (UIWidget, UISprite, UISlicedSprite, UIFilledSprite, UILabel,
// UITexture) and UIAtlas: each holds its state (colour, alpha, depth, pivot, sprite, text, texture)
// and draws nothing. Written from the game's calls.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Center, BottomLeft }

	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	// Sizes come from the art, and none ships: the widget keeps its scale.
	public virtual void MakePixelPerfect () { }
}

// With no art shipped, an atlas's sprites are blank, one unit in size.
public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	// The part of the sprite shown, 0 to 1 (a filled sprite: bars and cool-downs).
	public float fillAmount = 1f;

	// A sprite of a prefab finds its blank atlas sprite, as a loaded atlas would give it; one that
	// the code adds has no atlas, and finds none.
	UIAtlas.Sprite mAtlasSprite;

	public UIAtlas.Sprite GetAtlasSprite () { return mAtlasSprite; }

	void OnValidate () { mAtlasSprite = new UIAtlas.Sprite(); }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite { }

// The text is kept as given, NGUI colour markup included; no wrapping is done.
public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	string mText = "";
	public Effect effectStyle = Effect.None;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public string processedText { get { return mText; } }

	// A label of a prefab carries a caption: one the engine grows on a placeholder starts with its
	// object's name.
	void OnValidate () { if (mText.Length == 0) mText = name; }
}

public class UITexture : UIWidget
{
	// A texture widget carries its material, as the prefab's did.
	public Material material = new Material((Shader)null);
	public Texture mainTexture;
}
