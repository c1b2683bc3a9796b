using System;
using UnityEngine;

public class SsInterpolation
{
    /// <summary>
    /// cur is not clamped, so values outside 0..1 extrapolate. For example, cur 0.25 from 10 to 20
    /// gives 12.5.
    /// </summary>
    public static float Linear(float cur, float start, float end)
    {
        return start + (end - start) * cur;
    }

    public static int Linear(float cur, int istart, int iend)
    {
        float start = istart;
        float end = iend;

        // The cast truncates toward zero. For example, cur 0.5 from 0 to 3 gives 1.
        return (int)(start + (end - start) * cur);
    }
    
    
    /// <summary>
	/// Interpolate hermite curve.
	/// </summary>
	/// <param name="fTime">Interpolate time</param> 
	/// <param name="fStartV">The value of start point</param> 
	/// <param name="fEndV">The value of end point</param> 
	/// <param name="fSParamV">Start point parameter</param> 
	/// <param name="fEParamV">End point parameter</param> 
    public static float Hermite(float fTime, float fStartV, float fEndV, float fSParamV, float fEParamV)
	{
		float time = fTime;
		
		if (time > 1)
		{
			time = 1;
		}
		if (time < 0)
		{
			time = 0;
		}
		
		float t = fTime;
		float tt = t * t;
		float ttt = tt * t;

		// Tangents are taken as offsets from their endpoints, hence fSParamV - fStartV and
		// fEParamV - fEndV.
		float iv = (2.0f * ttt - 3.0f * tt + 1.0F) * fStartV + ( -2.0f * ttt + 3.0f * tt ) * fEndV + (ttt - 2.0f * tt + t) * (fSParamV - fStartV) + (ttt - tt ) * (fEParamV - fEndV);
		
		return iv;
	}

    public static int Hermite(float fTime, int fStartV, int fEndV, float fSParamV, float fEParamV)
    {
        // The float result is truncated toward zero.
        return (int)Hermite(fTime, (float)fStartV, (float)fEndV, fSParamV, fEParamV);
    }

    /// <summary>
    /// Interpolate bezier curve.
    /// </summary> 
    /// <param name="fTime">Interpolate time</param> 
    /// <param name="fStartT">The time of start point</param> 
    /// <param name="fStartV">The value of start point</param> 
    /// <param name="fEndT">The time of end point</param> 
    /// <param name="fEndV">The value of end point</param> 
    /// <param name="fSParamT">Start point parameter that time of point</param> 
    /// <param name="fSParamV">Start point parameter that value of point</param> 
    /// <param name="fEParamT">End point parameter that time of point</param> 
    /// <param name="fEParamV">End point parameter that value of point</param> 
    /// <returns>Interpolated value</returns> 
    public static float Bezier(float fTime, float fStartT, float fStartV, float fEndT, float fEndV, float fSParamT, float fSParamV, float fEParamT, float fEParamV)
    {
        // Correct the time to range 0 to 1. 
        float time = fTime;
        if (time > 1)
        {
            time = 1;
        }
        if (time < 0)
        {
            time = 0;
        }

        // t of time (interpolate time). 
        float t = (fEndT - fStartT) * fTime + fStartT;

        // Interpolated value. 
        float interpolatedValue = fEndV;

        // Search t of a parameter on the Bezier curve computed by time. 
        float param = 0.5f;
        float paramSpeed = 0.5f;

        for (int i = 0; i < 8; i++)
        {
            // Wear the calculation formula of Bezier curve by a parameter. 
            float oppositeParam = 1.0f - param;
            float square = oppositeParam * oppositeParam;
            float cube = square * oppositeParam;
            // Control-point times are stored relative to their endpoints, so each is added to its
            // endpoint's time.
            float interpolateTime = cube * fStartT + 3.0f * square * param * (fSParamT + fStartT) + 3.0f * oppositeParam * param * param * (fEParamT + fEndT) + param * param * param * fEndT;

            // Calculate the next parameter. 
            paramSpeed /= 2.0f;
            if (interpolateTime > t)
            {
                param -= paramSpeed;
            }
            else
            {
                param += paramSpeed;
            }
        }

        // Wear the calculation formula of Bezier curve by a parameter. 
        {
            float oppositeParam = 1 - param;
            float square = oppositeParam * oppositeParam ;
            float cube = square * oppositeParam ;

            // Control-point values are also relative to their endpoints.
            interpolatedValue  = cube * fStartV + 3.0f * square * param * (fSParamV   + fStartV);
            interpolatedValue += 3.0f * oppositeParam * param * param * (fEParamV   + fEndV) + param * param * param * fEndV;
        }

        return interpolatedValue;
    }
    
    /// <summary>
    /// Values go through Convert.ToSingle, so T must be convertible to float. An unknown curve type
    /// returns the start value unchanged.
    /// </summary>
    public static float Interpolate<T>(SsCurveParams curve, float time, T startValue, T endValue, int startTime, int endTime)
	{
		switch (curve.Type)
		{
		case SsInterpolationType.Linear :
			return Linear(time, Convert.ToSingle(startValue), Convert.ToSingle(endValue));
		case SsInterpolationType.Hermite :
			return Hermite(time, Convert.ToSingle(startValue), Convert.ToSingle(endValue), curve.StartV, curve.EndV);
		case SsInterpolationType.Bezier :
            return Bezier(time, startTime, Convert.ToSingle(startValue), endTime, Convert.ToSingle(endValue), curve.StartT, curve.StartV, curve.EndT, curve.EndV);
		default :
			return Convert.ToSingle(startValue);
		}
	}

    public static int Interpolate(SsCurveParams curve, float time,int startValue, int endValue, int startTime, int endTime)
    {
        // The float result is truncated toward zero.
        return (int)Interpolate<float>(curve, time, startValue, endValue, startTime, endTime);
    }
    
	public static object InterpolateKeyValue(SsKeyFrameInterface prevKey, SsKeyFrameInterface nextKey, int time)
	{
        // A None curve holds the previous key's value until the next key, with no interpolation.
        if ( prevKey.Curve.IsNone ) {
            return prevKey.ObjectValue;
        }
        
        int prevKeyTime = prevKey.Time;
        int nextKeyTime = nextKey.Time;   
        float time2 = 0.0f;
        
		// Equal or reversed key times leave time2 at 0, which avoids dividing by zero. For
		// example, keys at 10 and 20 with time 15 give 0.5.
		if (prevKeyTime < nextKeyTime)
        {
        	time2 = (float)(time - prevKeyTime) / (float)(nextKeyTime - prevKeyTime);
        }
        
        SsInterpolatable interpolatable = prevKey.ObjectValue as SsInterpolatable;
        
		if (interpolatable == null)
		{
			// Plain values come back as a boxed float, even when the keys hold ints.
			return Interpolate(prevKey.Curve, time2, prevKey.ObjectValue, nextKey.ObjectValue, prevKeyTime, nextKeyTime);
		}

		return interpolatable.GetInterpolated(prevKey.Curve, time2, (SsInterpolatable)prevKey.ObjectValue, (SsInterpolatable)nextKey.ObjectValue, prevKeyTime, nextKeyTime);
    }
}
