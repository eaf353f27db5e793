// Stand-in for InControl (game pad input): no pad is ever attached (every pad control reads zero);
// player actions bound to keyboard keys read UnityEngine.Input, so the keyboard fallback works.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum InputDeviceStyle { Unknown, XboxOne, PlayStation4, NintendoSwitch, Steam }

    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Back, Start, Select, System, Options, Pause, Menu, Share, View, Command
    }

    // Keyboard keys; each maps to the UnityEngine.KeyCode of the same name (Key0..Key9 -> Alpha0..Alpha9).
    public enum Key
    {
        None,
        Shift, Alt, Command, Control,
        LeftShift, LeftAlt, LeftCommand, LeftControl, RightShift, RightAlt, RightCommand, RightControl,
        Escape, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Backquote, Minus, Equals, Backspace, Tab, LeftBracket, RightBracket, Backslash, Semicolon, Quote, Return,
        Comma, Period, Slash, Space, Insert, Delete, Home, End, PageUp, PageDown,
        LeftArrow, RightArrow, UpArrow, DownArrow,
        Pad0, Pad1, Pad2, Pad3, Pad4, Pad5, Pad6, Pad7, Pad8, Pad9,
        PadEnter, PadPlus, PadMinus, PadMultiply, PadDivide, PadPeriod
    }

    public class OneAxisInputControl
    {
        public float Value => 0f;
        public float RawValue => 0f;
        public bool IsPressed => false;
        public bool WasPressed => false;
        public bool WasReleased => false;
    }

    public class InputControl : OneAxisInputControl
    {
        public InputControlType Target { get; }
        public InputControl(InputControlType target) { Target = target; }
    }

    public class TwoAxisInputControl
    {
        public float X => 0f;
        public float Y => 0f;
        public Vector2 Value => new Vector2(0f, 0f);
        public bool IsPressed => false;
    }

    // A pad slot with nothing plugged in.
    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();

        public string Name => "None";
        public InputDeviceStyle DeviceStyle => InputDeviceStyle.Unknown;

        public TwoAxisInputControl LeftStick { get; } = new TwoAxisInputControl();
        public TwoAxisInputControl RightStick { get; } = new TwoAxisInputControl();
        public OneAxisInputControl DPadX { get; } = new OneAxisInputControl();
        public OneAxisInputControl DPadY { get; } = new OneAxisInputControl();
        public InputControl AnyButton { get; } = new InputControl(InputControlType.None);
        public InputControl LeftBumper { get; } = new InputControl(InputControlType.LeftBumper);
        public InputControl RightBumper { get; } = new InputControl(InputControlType.RightBumper);
        public InputControl LeftTrigger { get; } = new InputControl(InputControlType.LeftTrigger);
        public InputControl RightTrigger { get; } = new InputControl(InputControlType.RightTrigger);
        public InputControl Command { get; } = new InputControl(InputControlType.Command);
        public InputControl LeftStickButton { get; } = new InputControl(InputControlType.LeftStickButton);
        public InputControl RightStickButton { get; } = new InputControl(InputControlType.RightStickButton);

        public float GetControlValue(InputControlType control) { return 0f; }

        public void Vibrate(float intensity) { }
        public void StopVibration() { }
    }

    public static class InputManager
    {
        /// <summary>
        /// In this stub this is always InputDevice.Null, so pad bindings never read above zero; in
        /// InControl it is the pad last used, and InputDevice.Null only when none is attached.
        /// </summary>
        public static InputDevice ActiveDevice => InputDevice.Null;
    }

    /// <summary>
    /// This stub component is empty, so enableNativeInput has no effect; in InControl this
    /// component sets up the InputManager and updates it each frame.
    /// </summary>
    public class InControlManager : MonoBehaviour
    {
        public bool enableNativeInput;
    }

    /// <summary>
    /// This stub derives only from MonoBehaviour, so it is not an input module and drives no UI
    /// navigation; InControl's version is an input module for the Unity event system.
    /// </summary>
    public class InControlInputModule : MonoBehaviour { }

    // One action: pressed when any of its bindings is; state sampled once per frame.
    public class PlayerAction
    {
        private const float FirstRepeatDelay = 0.8f;
        private const float RepeatInterval = 0.1f;

        private readonly List<InputControlType> m_PadBindings = new List<InputControlType>();
        private readonly List<KeyCode[]> m_KeyBindings = new List<KeyCode[]>();
        private int m_SampledFrame = -1;
        private float m_Value, m_LastValue;
        private float m_PressedAt, m_NextRepeatAt;
        private bool m_Repeated;

        public string Name { get; }
        public PlayerActionSet Owner { get; }

        public PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            Owner = owner;
            owner?.Register(this);
        }

        public void AddDefaultBinding(InputControlType control) { m_PadBindings.Add(control); }

        public void AddDefaultBinding(params Key[] keys)
        {
            var codes = new List<KeyCode>();
            foreach (var k in keys)
            {
                string name = k >= Key.Key0 && k <= Key.Key9 ? "Alpha" + (k - Key.Key0) : k.ToString();
                // In this stub Shift, Alt, Control and Command bind only the left-hand key; in
                // InControl they match either side.
                if (k == Key.Shift) name = "LeftShift"; else if (k == Key.Alt) name = "LeftAlt"; else if (k == Key.Control) name = "LeftControl"; else if (k == Key.Command) name = "LeftCommand";
                if (Enum.TryParse(name, out KeyCode code)) codes.Add(code);
            }
            if (codes.Count > 0) m_KeyBindings.Add(codes.ToArray());
        }

        /// <summary>
        /// This stub samples an action lazily, on its first read in a frame, so the previous value
        /// is the one from the last frame the action was read; InControl updates every action each
        /// frame.
        /// </summary>
        private void Sample()
        {
            int frame = Time.frameCount;
            if (frame == m_SampledFrame) return;
            m_SampledFrame = frame;
            m_LastValue = m_Value;
            m_Value = 0f;
            if (Owner == null || Owner.Enabled)
            {
                foreach (var combo in m_KeyBindings)
                {
                    bool all = true;
                    foreach (var c in combo) if (!Input.GetKey(c)) { all = false; break; }
                    if (all) { m_Value = 1f; break; }
                }
                foreach (var pad in m_PadBindings) m_Value = Math.Max(m_Value, InputManager.ActiveDevice.GetControlValue(pad));
            }
            float now = Time.unscaledTime;
            m_Repeated = false;
            if (m_Value > 0f && m_LastValue <= 0f) { m_PressedAt = now; m_NextRepeatAt = now + FirstRepeatDelay; }
            else if (m_Value > 0f && now >= m_NextRepeatAt) { m_Repeated = true; m_NextRepeatAt = now + RepeatInterval; }
        }

        public float Value { get { Sample(); return m_Value; } }
        public float RawValue { get { Sample(); return m_Value; } }
        public bool IsPressed { get { Sample(); return m_Value > 0f; } }
        public bool WasPressed { get { Sample(); return m_Value > 0f && m_LastValue <= 0f; } }
        public bool WasReleased { get { Sample(); return m_Value <= 0f && m_LastValue > 0f; } }
        public bool WasRepeated { get { Sample(); return m_Repeated; } }
    }

    // Four actions read as a stick: X = right - left, Y = up - down.
    public class PlayerTwoAxisAction
    {
        public PlayerAction Left { get; }
        public PlayerAction Right { get; }
        public PlayerAction Down { get; }
        public PlayerAction Up { get; }

        public PlayerTwoAxisAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            Left = negativeXAction; Right = positiveXAction; Down = negativeYAction; Up = positiveYAction;
        }

        public float X => Right.Value - Left.Value;
        public float Y => Up.Value - Down.Value;
        public Vector2 Value => new Vector2(X, Y);
        public bool IsPressed => X != 0f || Y != 0f;
    }

    public abstract class PlayerActionSet
    {
        private readonly List<PlayerAction> m_Actions = new List<PlayerAction>();

        public bool Enabled { get; set; } = true;

        internal void Register(PlayerAction action) { m_Actions.Add(action); }

        protected PlayerAction CreatePlayerAction(string name) { return new PlayerAction(name, this); }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
        }

        public void Destroy()
        {
            Enabled = false;
            m_Actions.Clear();
        }
    }
}
