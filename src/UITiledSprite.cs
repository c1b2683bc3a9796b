using UnityEngine;

/// <summary>
/// Leftover so older projects don't break.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Forces tiled drawing whatever type the base sprite would report.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }
}
