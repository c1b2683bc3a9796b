namespace Evlelia
{
	// What Sprite, Model and GameCamera can set and tween.
	public interface IPositionable {}
	public interface IRotationable {}
	public interface IScalable {}
	public interface IColorable {}
}
