// Stands in for the InControl input plug-in (namespace InControl): player action sets whose
// actions are bound to keyboard keys and gamepad controls. Here the actions read the engine's
// keyboard state of the current frame (UnityEngine.Input); gamepad bindings are kept but never
// fire, as no gamepad exists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    /// <summary>Keyboard keys by InControl's names. Shift, Control and Alt mean either side.</summary>
    public enum Key
    {
        None, Shift, LeftShift, RightShift, Control, LeftControl, RightControl, Alt, LeftAlt, RightAlt,
        Escape, Space, Return, Tab, Backspace, Delete, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    /// <summary>Gamepad controls. Bindings to them are accepted and stay unbound here.</summary>
    public enum InputControlType
    {
        None, LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4, Command, Pause, Home,
    }

    /// <summary>A control with one axis; used as a bool it reads as "is pressed".</summary>
    public abstract class OneAxisInputControl
    {
        /// <summary>Held this frame.</summary>
        public abstract bool IsPressed { get; }
        /// <summary>Held last frame.</summary>
        public abstract bool LastState { get; }
        /// <summary>Became pressed this frame.</summary>
        public bool WasPressed => IsPressed && !LastState;
        /// <summary>Was let go this frame.</summary>
        public bool WasReleased => !IsPressed && LastState;

        public static implicit operator bool(OneAxisInputControl control) => control != null && control.IsPressed;
    }

    /// <summary>A named action of a set, pressed while any of its bound keys is held.</summary>
    public class PlayerAction : OneAxisInputControl
    {
        readonly List<KeyCode> keys = new List<KeyCode>();
        readonly List<InputControlType> controls = new List<InputControlType>();

        public string Name { get; }
        public PlayerActionSet Owner { get; }

        public PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            Owner = owner;
            owner?.Actions.Add(this);
        }

        public void AddDefaultBinding(Key key)
        {
            foreach (KeyCode code in KeyCodes(key)) if (!keys.Contains(code)) keys.Add(code);
        }

        public void AddDefaultBinding(InputControlType control)
        {
            if (!controls.Contains(control)) controls.Add(control);
        }

        public override bool IsPressed => keys.Exists(Input.GetKey);

        // A key held last frame is either still held without a new press, or let go this frame.
        public override bool LastState => keys.Exists(k => (Input.GetKey(k) && !Input.GetKeyDown(k)) || Input.GetKeyUp(k));

        static IEnumerable<KeyCode> KeyCodes(Key key)
        {
            switch (key)
            {
                case Key.None: return new KeyCode[0];
                case Key.Shift: return new[] { KeyCode.LeftShift, KeyCode.RightShift };
                case Key.Control: return new[] { KeyCode.LeftControl, KeyCode.RightControl };
                case Key.Alt: return new[] { KeyCode.LeftAlt, KeyCode.RightAlt };
                default: return new[] { (KeyCode)Enum.Parse(typeof(KeyCode), key.ToString()) };
            }
        }

        public override string ToString() => Name;
    }

    /// <summary>A set of player actions; a game subclasses it and creates its actions.</summary>
    public abstract class PlayerActionSet
    {
        public List<PlayerAction> Actions { get; } = new List<PlayerAction>();

        protected PlayerAction CreatePlayerAction(string name) => new PlayerAction(name, this);
    }
}
