// Stands in for NGUI 2.x widgets: UIWidget (depth, color, alpha), UISprite (spriteName, and the
// Type that UITiledSprite in src/ overrides), UISlicedSprite, UILabel (text) and UITexture
// (mainTexture). They hold their values; nothing is drawn. As in NGUI 2.x, a widget's size is its
// transform's localScale.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public int depth;
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public string spriteName;

	public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
