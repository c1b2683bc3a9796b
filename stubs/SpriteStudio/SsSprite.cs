// Stands in for the SpriteStudio player's SsSprite, SsAnimation, SsPart and SsPartRes, declared with
// the members AnimationSprite calls. Nothing in the game creates an AnimationSprite, so they only
// hold their values; the geometry calls are not provided.
using System;
using UnityEngine;

/// <summary>
/// Play state is one flag set by Play and cleared by Pause; nothing here advances AnimFrame, and
/// the speed and direction fields are only stored.
/// </summary>
public enum SsAnimePlayDirection { Forward, Reverse, RoundTrip, ReverseRoundTrip }

public class SsAnimation : ScriptableObject
{
	public SsPartRes[] PartList = new SsPartRes[0];
}

public class SsPartRes
{
	public struct Rect { public int Left, Top, Right, Bottom; }

	public Rect PicArea;
	public int OriginX, OriginY;

	public float PosX(int frame) { throw new NotSupportedException("SsPartRes.PosX"); }
	public float PosY(int frame) { throw new NotSupportedException("SsPartRes.PosY"); }
}

public class SsPart
{
	public SsPartRes _res;
	public bool _visible = true;

	public void Show(bool visible) { _visible = visible; }
}

public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	public SsAnimation Animation;
	public float AnimFrame, StartFrame, EndFrame;
	public int PlayCount;
	public float Speed = 1f;
	public SsAnimePlayDirection PlayDirection;
	public bool hFlip, vFlip, DrawBoundingBox, DrawBoundingParts, PlayAtStart = true;
	public AnimationCallback AnimationFinished;

	bool f_playing;

	public void Play() { f_playing = true; }
	public void Pause() { f_playing = false; }
	public bool IsPlaying() { return f_playing; }
	public bool IsAnimationFinished() { throw new NotSupportedException("SsSprite.IsAnimationFinished"); }
	public void ReplaceAnimation(SsAnimation anim) { Animation = anim; }
	public SsPart GetPart(string name) { throw new NotSupportedException("SsSprite.GetPart"); }
	public bool IntersectsByBounds(SsSprite other, bool ignoreZ) { throw new NotSupportedException("SsSprite.IntersectsByBounds"); }
	public bool IntersectsByBoundingParts(SsSprite other, bool ignoreZ, bool useAabb) { throw new NotSupportedException("SsSprite.IntersectsByBoundingParts"); }
}
