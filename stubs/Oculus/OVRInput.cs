// Stand-in for the Oculus Integration's OVRInput (engine plug-in, not available here): Touch controllers whose state the host sets.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class OVRInput
{
    public enum Button { None, One, Two, Three, Four, PrimaryIndexTrigger, PrimaryHandTrigger, PrimaryThumbstick, Start }
    public enum Touch { None, One, Two, PrimaryIndexTrigger, PrimaryThumbstick }
    public enum Axis1D { None, PrimaryIndexTrigger, PrimaryHandTrigger }
    public enum Axis2D { None, PrimaryThumbstick }
    [Flags] public enum Controller { None = 0, LTouch = 1, RTouch = 2, Touch = 3 }

    static readonly Dictionary<(Enum, Controller), (bool on, int frame)> pressed = new Dictionary<(Enum, Controller), (bool, int)>();
    static readonly Dictionary<(Enum, Controller), float> axes1D = new Dictionary<(Enum, Controller), float>();
    static readonly Dictionary<(Enum, Controller), Vector2> axes2D = new Dictionary<(Enum, Controller), Vector2>();
    static readonly HashSet<Controller> connected = new HashSet<Controller>(), tracked = new HashSet<Controller>();

    static bool In(Controller single, Controller mask) => (mask & single) != 0;

    static IEnumerable<T> Of<T>(Dictionary<(Enum, Controller), T> states, Enum control, Controller mask) =>
        states.Where(kv => kv.Key.Item1.Equals(control) && In(kv.Key.Item2, mask)).Select(kv => kv.Value);

    static bool Pressed(Enum control, Controller mask, bool on) =>
        Of(pressed, control, mask).Any(s => s.on == on && s.frame == Time.frameCount);

    public static bool GetDown(Button button, Controller mask) => Pressed(button, mask, true);
    public static bool GetUp(Button button, Controller mask) => Pressed(button, mask, false);
    public static bool GetDown(Touch touch, Controller mask) => Pressed(touch, mask, true);
    public static bool GetUp(Touch touch, Controller mask) => Pressed(touch, mask, false);
    public static float Get(Axis1D axis, Controller mask) => Of(axes1D, axis, mask).OrderByDescending(MathF.Abs).FirstOrDefault();
    public static Vector2 Get(Axis2D axis, Controller mask) => Of(axes2D, axis, mask).OrderByDescending(v => v.magnitude).FirstOrDefault();
    public static bool IsControllerConnected(Controller mask) => connected.Any(c => In(c, mask));
    public static bool GetControllerPositionTracked(Controller mask) => tracked.Any(c => In(c, mask));

    static IEnumerable<Controller> Singles(Controller mask) => new[] { Controller.LTouch, Controller.RTouch }.Where(c => (mask & c) != 0);

    static void Press(Enum control, Controller mask, bool on)
    {
        foreach (var c in Singles(mask))
            if (pressed.GetValueOrDefault((control, c)).on != on) pressed[(control, c)] = (on, Time.frameCount + 1);
    }

    static void Mark(HashSet<Controller> set, Controller mask, bool on)
    {
        foreach (var c in Singles(mask))
            if (on) set.Add(c); else set.Remove(c);
    }

    public static void SetButton(Button button, Controller mask, bool on) => Press(button, mask, on);
    public static void SetAxis1D(Axis1D axis, Controller mask, float value) { foreach (var c in Singles(mask)) axes1D[(axis, c)] = value; }
    public static void SetAxis2D(Axis2D axis, Controller mask, Vector2 value) { foreach (var c in Singles(mask)) axes2D[(axis, c)] = value; }
    public static void SetConnected(Controller mask, bool on) => Mark(connected, mask, on);
    public static void SetTracked(Controller mask, bool on) => Mark(tracked, mask, on);
}
