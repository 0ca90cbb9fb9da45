// Stand-in for the GamepadInput package (not available here): four gamepads whose state the host sets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GamepadInput
{
    public static class GamePad
    {
        public enum Button { A, B, X, Y, RightShoulder, LeftShoulder, RightStick, LeftStick, Back, Start }
        public enum Index { Any, One, Two, Three, Four }
        public enum Axis { LeftStick, RightStick, Dpad }

        static readonly Dictionary<(Index, Button), bool> buttons = new Dictionary<(Index, Button), bool>();
        static readonly Dictionary<(Index, Axis), Vector2> axes = new Dictionary<(Index, Axis), Vector2>();

        static bool Is(Index asked, Index pad) => asked == Index.Any || asked == pad;

        public static bool GetButton(Button button, Index index) =>
            buttons.Any(kv => kv.Value && kv.Key.Item2 == button && Is(index, kv.Key.Item1));

        public static Vector2 GetAxis(Axis axis, Index index) =>
            axes.Where(kv => kv.Key.Item2 == axis && Is(index, kv.Key.Item1)).Select(kv => kv.Value).OrderByDescending(v => v.magnitude).FirstOrDefault();

        public static void SetButton(Index index, Button button, bool on) => buttons[(index, button)] = on;

        public static void SetAxis(Index index, Axis axis, Vector2 value) => axes[(index, axis)] = value;
    }
}
