// Stand-in for the Unity engine (UnityEngine.Video): a VideoPlayer whose time runs with the
// frames while it plays; nothing is drawn.
using System;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        /// <summary>
        /// Every clip here lasts 10 s unless it is set, whereas Unity reads a clip's length,
        /// read-only, from its video asset.
        /// </summary>
        public double length = 10.0;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoClip clip;
        public Camera targetCamera;
        public string url;
        public bool isLooping;
        public bool playOnAwake;
        public double time;
        bool playing;

        public event EventHandler loopPointReached;

        public double length => clip != null ? clip.length : 0;

        public void Play()
        {
            playing = true;
            Engine.Ticks += Advance;
        }

        public void Stop()
        {
            playing = false;
            time = 0;
            Engine.Ticks -= Advance;
        }

        void Advance()
        {
            if (destroyed) { Engine.Ticks -= Advance; return; }
            if (!playing || !isActiveAndEnabled) return;
            time += Time.unscaledDeltaTime;
            if (time >= length)
            {
                if (isLooping) time = 0;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
