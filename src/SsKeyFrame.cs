/*
 * Declares one serializable key frame class per value type: bool, int, float, point, palette,
 * color blend, vertex, user data and sound. Each is a closed form of SsKeyFrameBase and adds no
 * members of its own, so all behaviour comes from that base.
 */
using System;
using UnityEngine;

[Serializable]
public class SsBoolKeyFrame : SsKeyFrameBase<bool>
{
}

[Serializable]
public class SsIntKeyFrame : SsKeyFrameBase<int>
{
}

[Serializable]
public class SsFloatKeyFrame : SsKeyFrameBase<float>
{
}

[Serializable]
public class SsPointKeyFrame : SsKeyFrameBase<SsPoint>
{
}

[Serializable]
public class SsPaletteKeyFrame : SsKeyFrameBase<SsPaletteKeyValue>
{	
}

[Serializable]
public class SsColorBlendKeyFrame : SsKeyFrameBase<SsColorBlendKeyValue>
{
}

[Serializable]
public class SsVertexKeyFrame : SsKeyFrameBase<SsVertexKeyValue>
{
}

[Serializable]
public class SsUserDataKeyFrame : SsKeyFrameBase<SsUserDataKeyValue>
{
}

[Serializable]
public class SsSoundKeyFrame : SsKeyFrameBase<SsSoundKeyValue>
{
}
