// Stand-in for the Unity engine (UnityEngine): Input. The host sets the keyboard state for
// each frame; virtual buttons and axes map to keys through src/Resources/InputSettings.json,
// as the engine's Input Manager settings do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3,
    }

    public static class Input
    {
        class Settings
        {
            public Dictionary<string, string[]> buttons { get; set; } = new Dictionary<string, string[]>();
            public Dictionary<string, string[][]> axes { get; set; } = new Dictionary<string, string[][]>();
        }

        static readonly HashSet<KeyCode> hostHeld = new HashSet<KeyCode>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> up = new HashSet<KeyCode>();
        static Settings settings;

        /// <summary>Host: a key is held (true) or let go (false) from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) hostHeld.Add(key);
            else hostHeld.Remove(key);
        }

        /// <summary>
        /// Not part of Unity's Input, which updates itself each frame: here the key state changes
        /// only when this runs, and down and up come from comparing the host's held keys with the
        /// set from the previous call.
        /// </summary>
        internal static void BeginFrame()
        {
            held = new HashSet<KeyCode>(hostHeld);
            down = new HashSet<KeyCode>(held.Except(previous));
            up = new HashSet<KeyCode>(previous.Except(held));
            previous = new HashSet<KeyCode>(held);
        }

        internal static void Reset()
        {
            hostHeld.Clear();
            held.Clear();
            previous.Clear();
            down.Clear();
            up.Clear();
        }

        static Settings Config
        {
            get
            {
                if (settings == null)
                {
                    string path = Path.Combine(AppContext.BaseDirectory, "Resources", "InputSettings.json");
                    settings = JsonSerializer.Deserialize<Settings>(File.ReadAllText(path));
                }
                return settings;
            }
        }

        static IEnumerable<KeyCode> ButtonKeys(string buttonName)
        {
            if (!Config.buttons.TryGetValue(buttonName, out var keys))
            {
                throw new ArgumentException($"Input Button {buttonName} is not setup.");
            }
            return keys.Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k));
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static bool GetButton(string buttonName) => ButtonKeys(buttonName).Any(held.Contains);
        public static bool GetButtonDown(string buttonName) => ButtonKeys(buttonName).Any(down.Contains) && !ButtonKeys(buttonName).Any(k => held.Contains(k) && !down.Contains(k));
        public static bool GetButtonUp(string buttonName) => ButtonKeys(buttonName).Any(up.Contains) && !ButtonKeys(buttonName).Any(held.Contains);

        /// <summary>
        /// Unity's raw axes can also follow mouse movement or joystick sticks; this stub reads only
        /// the two key lists per axis from InputSettings.json, so the result is always -1, 0 or 1.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            if (!Config.axes.TryGetValue(axisName, out var keys))
            {
                throw new ArgumentException($"Input Axis {axisName} is not setup.");
            }
            float value = 0f;
            if (keys[0].Any(k => held.Contains((KeyCode)Enum.Parse(typeof(KeyCode), k)))) value -= 1f;
            if (keys[1].Any(k => held.Contains((KeyCode)Enum.Parse(typeof(KeyCode), k)))) value += 1f;
            return value;
        }

        public static bool anyKeyDown => down.Count > 0;
        /// <summary>
        /// Settable so the host can place the pointer; Unity's Input.mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Clears this frame's input; keys still held do not count as pressed again.</summary>
        public static void ResetInputAxes()
        {
            held.Clear();
            down.Clear();
            up.Clear();
        }
    }
}
