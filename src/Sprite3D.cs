namespace Evlelia
{
	/// <summary>Base of AnimationSprite; Sprite already does all it needs.</summary>
	public class Sprite3D : Sprite
	{
	}
}
