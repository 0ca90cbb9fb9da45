// Stand-in for the Unity engine's time, keyboard, log and script attributes (engine not available
// here). The host presses keys between frames; a press holds for the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float time { get; internal set; }
        public static float deltaTime => EngineLoop.FrameTime;
    }

    public enum KeyCode
    {
        None, Space, Return, Escape,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();

        public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out int frame) && frame == Time.frameCount;

        /// <summary>Host side: the key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed[key] = Time.frameCount + 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => LogError(exception);
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) => this.header = header;
    }

    public class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is dropped here, while Unity's ContextMenu keeps it in its menuItem field.
        /// </summary>
        public ContextMenu(string itemName)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type m_Type;
        public RequireComponent(Type requiredComponent) => m_Type = requiredComponent;
    }

    public class DefaultExecutionOrder : Attribute
    {
        public int order { get; }
        public DefaultExecutionOrder(int order) => this.order = order;
    }
}
