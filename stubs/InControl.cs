// Stands in for the InControl input library, a plain stand-in: the host attaches pads and sets
// their controls (SetControl); values set between frames take effect at the next frame step
// (BeginFrame, called by the engine), so WasPressed/WasReleased hold for exactly one frame.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickX, LeftStickY, RightStickX, RightStickY,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4,
        Start, Back, Select, Menu,
    }

    public class InputControl
    {
        private const float PressThreshold = 0.5f;

        // Values the host set since the last frame step, with their order; one is taken per step. A
        // new value replaces the last queued one unless it changes the pressed state, so a tap
        // (down and up before the next step) still gives one pressed frame.
        private readonly List<KeyValuePair<float, long>> pending = new List<KeyValuePair<float, long>>();

        internal InputControl() { }

        public float Value { get; private set; }
        public bool IsPressed { get { return Pressed(Value); } }
        public bool WasPressed { get; private set; }
        public bool WasReleased { get; private set; }

        public static implicit operator bool(InputControl control) { return control != null && control.IsPressed; }

        internal void Set(float value, long order)
        {
            KeyValuePair<float, long> entry = new KeyValuePair<float, long>(Mathf.Clamp(value, -1f, 1f), order);
            int last = pending.Count - 1;
            if (last >= 0 && Pressed(pending[last].Key) == Pressed(entry.Key)) pending[last] = entry;
            else pending.Add(entry);
        }

        private static bool Pressed(float value) { return Mathf.Abs(value) > PressThreshold; }

        /// <summary>Takes the next queued value; returns its order when it is non-zero, else -1.</summary>
        internal long Step()
        {
            bool was = IsPressed;
            long order = -1;
            if (pending.Count > 0)
            {
                KeyValuePair<float, long> next = pending[0];
                pending.RemoveAt(0);
                Value = next.Key;
                if (next.Key != 0f) order = next.Value;
            }
            WasPressed = !was && IsPressed;
            WasReleased = was && !IsPressed;
            return order;
        }
    }

    public class InputDevice
    {
        private readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

        internal InputDevice(string name) { Name = name; }

        public string Name { get; private set; }

        public InputControl GetControl(InputControlType type)
        {
            InputControl control;
            if (!controls.TryGetValue(type, out control))
            {
                control = new InputControl();
                controls[type] = control;
            }
            return control;
        }

        /// <summary>Steps every control; returns the latest order of a non-zero value taken, else -1.</summary>
        internal long Step()
        {
            long latest = -1;
            foreach (InputControl control in controls.Values) latest = Math.Max(latest, control.Step());
            return latest;
        }
    }

    public static class InputManager
    {
        private static readonly InputDevice nullDevice = new InputDevice("None");
        private static readonly List<InputDevice> devices = new List<InputDevice>();
        private static readonly ReadOnlyCollection<InputDevice> readOnlyDevices = devices.AsReadOnly();
        private static InputDevice activeDevice = nullDevice;
        private static long setCount;

        /// <summary>The pads the host attached, in order.</summary>
        public static ReadOnlyCollection<InputDevice> Devices { get { return readOnlyDevices; } }

        /// <summary>The pad last used (last given a non-zero value); a device without input when none.</summary>
        public static InputDevice ActiveDevice { get { return activeDevice; } }

        /// <summary>Host: attaches a new pad.</summary>
        public static InputDevice Attach()
        {
            InputDevice device = new InputDevice("Pad " + devices.Count);
            devices.Add(device);
            return device;
        }

        /// <summary>Host: sets a control of pad padIndex (attaching pads up to it), from the next frame on.</summary>
        public static void SetControl(int padIndex, InputControlType control, float value)
        {
            while (devices.Count <= padIndex) Attach();
            devices[padIndex].GetControl(control).Set(value, ++setCount);
        }

        internal static void BeginFrame()
        {
            long latest = -1;
            foreach (InputDevice device in devices)
            {
                long order = device.Step();
                if (order > latest)
                {
                    latest = order;
                    activeDevice = device;
                }
            }
        }

        internal static void Reset()
        {
            devices.Clear();
            activeDevice = nullDevice;
            setCount = 0;
        }
    }

    public class InControlManager : MonoBehaviour
    {
    }
}
