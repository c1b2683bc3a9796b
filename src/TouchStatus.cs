namespace Evlelia
{
	/// <summary>
	/// State of a touch slot: the Unity touch phases, None when no finger is down, and Out when
	/// the finger has left the sprite.
	/// </summary>
	public enum TouchStatus
	{
		None,
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
		Out,

		// Older names of the same states.
		Idle = None,
		END = Ended,
	}
}
