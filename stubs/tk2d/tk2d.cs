// Stand-in for 2D Toolkit (tk2dSpriteAnimator, tk2dSpriteAnimation, namespace
// tk2dRuntime.TileMap): a plain stand-in. The animator only remembers that it plays its default
// clip; no frames are shown.
using UnityEngine;

/// <summary>A library of sprite clips; src only refers to it.</summary>
public class tk2dSpriteAnimation : MonoBehaviour { }

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public int DefaultClipId;

    /// <summary>Whether a clip is playing, and which.</summary>
    public bool Playing;
    public int CurrentClipId;

    /// <summary>Plays the default clip from its start.</summary>
    public void Play()
    {
        CurrentClipId = DefaultClipId;
        Playing = true;
    }
}

namespace tk2dRuntime.TileMap
{
    // src imports this namespace but uses nothing in it; a namespace needs one type to exist.
    internal static class NamespaceMarker { }
}
