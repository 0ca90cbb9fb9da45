// Stand-in for the Unity engine's XR settings and headset (engine and device not available here):
// the host sets what the device reports; a device load takes effect on the next frame.
namespace UnityEngine.XR
{
    public enum UserPresenceState { Unsupported = -1, NotPresent = 0, Present = 1, Unknown = 2 }

    public static class XRSettings
    {
        private static string loaded = "", pending;
        private static int pendingFrame;

        public static bool enabled { get; set; }
        public static string[] supportedDevices { get; set; } = new string[0];
        public static float renderViewportScale { get; set; } = 1f;

        public static string loadedDeviceName
        {
            get
            {
                if (pending != null && Time.frameCount > pendingFrame)
                {
                    loaded = pending == "None" ? "" : pending;
                    pending = null;
                }
                return loaded;
            }
        }

        public static void LoadDeviceByName(string deviceName)
        {
            pending = deviceName;
            pendingFrame = Time.frameCount;
        }
    }

    public static class XRDevice
    {
        public static bool isPresent => XRSettings.enabled;
        public static string model { get; set; } = "";
        public static float refreshRate { get; set; } = 90f;
        public static UserPresenceState userPresence { get; set; } = UserPresenceState.Unsupported;
    }

    public static class InputTracking
    {
        /// <summary>The device's tracking origin moves to the headset; the stand-in only counts it.</summary>
        public static int recenterCount { get; private set; }
        public static void Recenter() => recenterCount++;
    }
}
