namespace Evlelia
{
	/// <summary>
	/// Easing of a Move... tween. It is cast by value to iTween.EaseType, so the members keep
	/// iTween's order, one for each. Add accelerates (ease-in) and Sub decelerates (ease-out).
	/// </summary>
	public enum MoveMode
	{
		Add,		// easeInQuad
		Sub,		// easeOutQuad
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InSine,
		OutSine,
		InOutSine,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		Linear,
		Spring,
		InBounce,
		OutBounce,
		InOutBounce,
		InBack,
		OutBack,
		InOutBack,
		InElastic,
		OutElastic,
		InOutElastic,
		Punch,
	}

	/// <summary>Looping of a Move... tween, cast by value to iTween.LoopType.</summary>
	public enum MoveLoopType
	{
		None,
		Loop,
		PingPong,
	}
}
