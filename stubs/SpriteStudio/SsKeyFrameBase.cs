// Stands in for the SpriteStudio player's key-frame types that src/SsKeyFrame.cs and
// src/SsInterpolation.cs build on: SsKeyFrameBase<T>, SsKeyFrameInterface, SsCurveParams,
// SsInterpolationType, SsInterpolatable and the key value types. Declarations only.
using System;

/// <summary>
/// Declares the key-frame shapes: each key frame holds a time, a value and curve parameters, and
/// SsKeyFrameInterface exposes them with the value untyped.
/// </summary>
public enum SsInterpolationType { None, Linear, Hermite, Bezier }

[Serializable]
public class SsCurveParams
{
	public SsInterpolationType Type;
	public float StartT, StartV, EndT, EndV;

	public bool IsNone { get { return Type == SsInterpolationType.None; } }
}

public interface SsKeyFrameInterface
{
	SsCurveParams Curve { get; }
	object ObjectValue { get; }
	int Time { get; }
}

public interface SsInterpolatable
{
	SsInterpolatable GetInterpolated(SsCurveParams curve, float time, SsInterpolatable start, SsInterpolatable end, int startTime, int endTime);
}

[Serializable]
public class SsKeyFrameBase<T> : SsKeyFrameInterface
{
	public int Time;
	public T Value;
	public SsCurveParams Curve = new SsCurveParams();

	SsCurveParams SsKeyFrameInterface.Curve { get { return Curve; } }
	object SsKeyFrameInterface.ObjectValue { get { return Value; } }
	int SsKeyFrameInterface.Time { get { return Time; } }
}

[Serializable] public class SsPoint { public int X, Y; }
[Serializable] public class SsPaletteKeyValue { }
[Serializable] public class SsColorBlendKeyValue { }
[Serializable] public class SsVertexKeyValue { }
[Serializable] public class SsUserDataKeyValue { }
[Serializable] public class SsSoundKeyValue { }
