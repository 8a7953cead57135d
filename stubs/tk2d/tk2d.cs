// Stand-in for 2D Toolkit (tk2dSpriteAnimator, tk2dSpriteAnimation, namespace
// tk2dRuntime.TileMap): a plain stand-in. A library holds named clips; the animator only
// remembers which clip it plays; no frames are shown.
using System;
using UnityEngine;

/// <summary>A library of sprite clips.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    /// <summary>Null when the index is out of range.</summary>
    public tk2dSpriteAnimationClip GetClipByIndex(int index) => index >= 0 && index < clips.Length ? clips[index] : null;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;

    /// <summary>Whether a clip is playing, and which.</summary>
    public bool Playing;
    public tk2dSpriteAnimationClip CurrentClip;

    /// <summary>Plays the clip from its start.</summary>
    public void Play(tk2dSpriteAnimationClip clip)
    {
        CurrentClip = clip;
        Playing = clip != null;
    }
}

namespace tk2dRuntime.TileMap
{
    // src imports this namespace but uses nothing in it; a namespace needs one type to exist.
    internal static class NamespaceMarker { }
}
