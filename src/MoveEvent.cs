namespace Evlelia
{
	/// <summary>What a tween moves; handed back to the OnTweenEvent... handlers.</summary>
	public enum MoveEventType
	{
		Position,
		Rotation,
		Scale,
		Color,
		Alpha,
		UVPosition,
		CameraFar,
		CameraFieldOfView,
	}

	/// <summary>The point of a tween an event reports.</summary>
	public enum MoveEventState
	{
		Start,
		Update,
		Complete,
	}
}
