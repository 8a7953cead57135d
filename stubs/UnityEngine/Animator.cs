// Stand-in for the Unity engine (UnityEngine): Animator. Play(state) keeps the state name and
// advances normalizedTime with time. The host gives clip lengths and an end-of-clip event
// method per state (default 1 s, no event); the event is sent to the object when the clip
// ends, as the engine's animation events are. Once any clip is given, only those states play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool loop { get; internal set; }
        public int shortNameHash => Animator.StringToHash(stateName ?? "");
        public bool IsName(string name) => stateName == name || "Base Layer." + stateName == name;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool isLooping;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        /// <summary>What the host tells about a state's clip: its length, whether it loops, and
        /// the methods its animation events call, at normalized times within the clip.</summary>
        public class Clip
        {
            public float length = 1f;
            public bool loop;
            public List<(float time, string method, object arg)> events = new List<(float, string, object)>();
        }

        public Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorUpdateMode updateMode;
        public float speed = 1f;

        string state;
        float normalizedTime;
        string pendingState;
        float pendingTime;

        /// <summary>Host: the clip of a state, its length and the method its end event calls.</summary>
        public Animator SetClip(string stateName, float length, string endEvent = null, bool loop = false)
        {
            clips[stateName] = new Clip { length = length, loop = loop };
            return endEvent == null ? this : AddEvent(stateName, 1f, endEvent);
        }

        /// <summary>Host: an animation event of a state's clip at a normalized time (0 = start),
        /// with the parameter the event passes, if any.</summary>
        public Animator AddEvent(string stateName, float normalizedTime, string method, object arg = null)
        {
            if (!clips.ContainsKey(stateName)) clips[stateName] = new Clip();
            clips[stateName].events.Add((normalizedTime, method, arg));
            return this;
        }

        /// <summary>The state now playing, for the host's screen dump.</summary>
        public string CurrentState => pendingState ?? state;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        /// <summary>When the host has given the animator's clips, a state it does not have is
        /// not played (the engine warns that it could not be found).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (clips.Count > 0 && !clips.ContainsKey(stateName))
            {
                Debug.LogWarning($"Animator.GotoState: State could not be found: {stateName}");
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (CurrentState == stateName) return;
                normalizedTime = 0f;
            }
            pendingState = stateName;
            pendingTime = normalizedTime;
        }

        Clip ClipOf(string s) => s != null && clips.TryGetValue(s, out var c) ? c : new Clip();

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Clip c = ClipOf(state);
            return new AnimatorStateInfo { stateName = state, normalizedTime = normalizedTime, length = c.length, loop = c.loop };
        }

        /// <summary>Applies a pending Play, then advances by deltaTime.</summary>
        public void Update(float deltaTime)
        {
            if (pendingState != null)
            {
                state = pendingState;
                normalizedTime = pendingTime;
                pendingState = null;
            }
            if (state == null || deltaTime <= 0f) return;
            Clip c = ClipOf(state);
            float before = normalizedTime;
            normalizedTime += deltaTime * speed / Math.Max(c.length, 0.0001f);
            // Each event fires when its time is passed: [before, after) in clip cycles.
            string playing = state;
            int lastCycle = c.loop ? (int)Math.Floor(normalizedTime) : 0;
            for (int cycle = c.loop ? (int)Math.Floor(before) : 0; cycle <= lastCycle; cycle++)
            {
                foreach (var e in c.events.ToArray())
                {
                    float t = cycle + e.time;
                    if (t < before || t >= normalizedTime) continue;
                    gameObject.SendMessage(e.method, e.arg, SendMessageOptions.DontRequireReceiver);
                    if (state != playing || destroyed || pendingState != null) return;
                }
            }
        }

        internal void Tick() => Update((updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime));

        public static int StringToHash(string name) => name.GetHashCode();
    }
}
