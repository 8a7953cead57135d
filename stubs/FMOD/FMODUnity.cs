// Stand-in for the FMOD Unity integration (namespace FMODUnity): a plain stand-in, no audio.
// RuntimeManager hands out event instances and buses (see FMOD/Studio.cs for what they keep and
// log); StudioEventEmitter plays its event at its object's position. An empty event path is
// not found: a warning "FMOD event not found: '<path>'" and an invalid instance.
using System;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    /// <summary>Marks a string field as an FMOD event path.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : PropertyAttribute { }

    public static class RuntimeManager
    {
        public static EventInstance CreateInstance(string path) => Create(path, null);

        internal static EventInstance Create(string path, UnityEngine.Object owner)
        {
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogWarning("FMOD event not found: '" + path + "'");
                return default;
            }
            return new EventInstance(path, owner);
        }

        public static Bus GetBus(string path) => Bus.Get(path);
    }

    public static class RuntimeUtils
    {
        public static FMOD.ATTRIBUTES_3D To3DAttributes(Vector3 position) => new FMOD.ATTRIBUTES_3D { position = position };
    }

    public class StudioEventEmitter : MonoBehaviour
    {
        /// <summary>The event path to play.</summary>
        public string Event = "";

        EventInstance instance;

        /// <summary>Starts the event at this object's position, making its instance on first use.</summary>
        public void Play()
        {
            // An instance copied from another emitter by Instantiate belongs to that one.
            bool own = instance.handle != null && instance.handle.owner == this;
            if (!own || instance.handle.path != Event)
            {
                if (own) instance.stop(STOP_MODE.IMMEDIATE);
                instance = RuntimeManager.Create(Event, this);
            }
            if (instance.handle == null) return;
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position));
            instance.start();
        }
    }
}
