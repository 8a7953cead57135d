// Stand-in for the FMOD Studio API (namespaces FMOD and FMOD.Studio): a plain stand-in, no audio.
// Event instances and buses are handles (structs) onto state that they keep: playing or
// stopped, paused, volume, parameter values, 3D position. Starting, stopping, pausing and
// resuming an event, and changing a bus volume, are said through Debug.Log:
//   FMOD start <path> [<parameter>=<value>...] / FMOD stop <path> (<STOP_MODE>) / FMOD pause <path> / FMOD resume <path>
//   FMOD bus <path> volume <v>
// A default handle (never created) is invalid: its calls do nothing and return an error.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_INVALID_HANDLE }

    /// <summary>Where a 3D sound is.</summary>
    public struct ATTRIBUTES_3D
    {
        public Vector3 position;
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED, STARTING, STOPPING }

    /// <summary>The state behind an event instance handle.</summary>
    internal class EventState
    {
        internal string path;
        internal PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
        internal bool paused, released;
        internal float volume = 1f;
        internal ATTRIBUTES_3D attributes;
        internal readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        internal Object owner;
    }

    public struct EventInstance
    {
        internal EventState handle;

        internal EventInstance(string path, Object owner = null) { handle = new EventState { path = path, owner = owner }; }

        RESULT Do(System.Action<EventState> action)
        {
            if (handle == null) return RESULT.ERR_INVALID_HANDLE;
            action(handle);
            return RESULT.OK;
        }

        public RESULT start() => Do(s =>
        {
            s.state = PLAYBACK_STATE.PLAYING;
            Debug.Log("FMOD start " + s.path + string.Concat(s.parameters.Where(p => p.Key != "")
                .Select(p => " " + p.Key + "=" + p.Value.ToString("0.###", CultureInfo.InvariantCulture))));
        });

        public RESULT stop(STOP_MODE mode) => Do(s =>
        {
            if (s.state == PLAYBACK_STATE.STOPPED) return;
            s.state = PLAYBACK_STATE.STOPPED;
            Debug.Log("FMOD stop " + s.path + " (" + mode + ")");
        });

        public RESULT setPaused(bool paused) => Do(s =>
        {
            if (s.paused == paused) return;
            s.paused = paused;
            Debug.Log((paused ? "FMOD pause " : "FMOD resume ") + s.path);
        });

        public RESULT getPaused(out bool paused)
        {
            paused = handle != null && handle.paused;
            return Do(s => { });
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = handle != null ? handle.state : PLAYBACK_STATE.STOPPED;
            return Do(s => { });
        }

        public RESULT setVolume(float volume) => Do(s => s.volume = volume);

        public RESULT getVolume(out float volume, out float finalVolume)
        {
            volume = finalVolume = handle != null ? handle.volume : 0f;
            return Do(s => { });
        }

        public RESULT setParameterValue(string name, float value) => Do(s => s.parameters[name] = value);

        public RESULT getParameterValue(string name, out float value, out float finalValue)
        {
            value = finalValue = 0f;
            if (handle == null || !handle.parameters.TryGetValue(name, out float v)) return RESULT.ERR_INVALID_HANDLE;
            value = finalValue = v;
            return RESULT.OK;
        }

        /// <summary>A handle onto one parameter of this instance.</summary>
        public RESULT getParameter(string name, out ParameterInstance instance)
        {
            instance = new ParameterInstance(handle, name);
            return Do(s => { });
        }

        public RESULT set3DAttributes(FMOD.ATTRIBUTES_3D attributes) => Do(s => s.attributes = attributes);

        public RESULT get3DAttributes(out FMOD.ATTRIBUTES_3D attributes)
        {
            attributes = handle != null ? handle.attributes : default;
            return Do(s => { });
        }

        /// <summary>Lets the instance free itself once it has stopped; its state stays readable.</summary>
        public RESULT release() => Do(s => s.released = true);
    }

    public struct ParameterInstance
    {
        readonly EventState handle;
        readonly string name;

        internal ParameterInstance(EventState handle, string name) { this.handle = handle; this.name = name; }

        public RESULT setValue(float value)
        {
            if (handle == null) return RESULT.ERR_INVALID_HANDLE;
            handle.parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getValue(out float value)
        {
            value = 0f;
            if (handle == null) return RESULT.ERR_INVALID_HANDLE;
            handle.parameters.TryGetValue(name, out value);
            return RESULT.OK;
        }
    }

    /// <summary>A mixer bus; the same path always gives the same bus.</summary>
    public struct Bus
    {
        internal class State { internal string path; internal float volume = 1f; }

        static readonly Dictionary<string, State> buses = new Dictionary<string, State>();
        readonly State handle;

        Bus(State handle) { this.handle = handle; }

        internal static Bus Get(string path)
        {
            if (!buses.TryGetValue(path, out State s)) buses[path] = s = new State { path = path };
            return new Bus(s);
        }

        public RESULT setVolume(float volume)
        {
            if (handle == null) return RESULT.ERR_INVALID_HANDLE;
            if (handle.volume != volume)
                Debug.Log("FMOD bus " + handle.path + " volume " + volume.ToString("0.###", CultureInfo.InvariantCulture));
            handle.volume = volume;
            return RESULT.OK;
        }

        public RESULT getVolume(out float volume, out float finalVolume)
        {
            volume = finalVolume = handle != null ? handle.volume : 0f;
            return handle == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }
    }
}
