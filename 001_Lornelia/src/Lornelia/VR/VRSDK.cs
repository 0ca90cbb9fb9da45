/*
 * Loads one XR device through Unity's XRSettings and classifies what got loaded into an SDK type
 * and a headset model. Load and LoadFirst share the IsLoading and IsLoaded guards, so only the
 * first call does work and later calls return early. Switching to a real device runs as a
 * coroutine through ExecutionRunner that waits one frame after LoadDeviceByName before enabling
 * XR. Each path ends in FinalizeLoad, which sets the flags and derives Type and ModelType.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.XR;

namespace Lornelia.VR
{
    public class VRSDK
    {
        public bool Enabled
        {
            get => XRSettings.enabled;
            private set => XRSettings.enabled = value;
        }

        public VRSDKType Type { get; private set; }
        public VRSDKModelType ModelType { get; private set; }

        public bool IsLoading { get; private set; }
        public bool IsLoaded { get; private set; }

        public void Load(string deviceName)
        {
            // IsLoaded is never cleared in this class, so a device loads at most once per
            // instance.
            if (IsLoaded)
                return;

            // Blocks a second call while the coroutine is still waiting for its frame.
            if (IsLoading)
                return;

            IsLoading = true;

            // The compare ignores case, so "None" or "NONE" also unload the device and disable XR.
            if (string.Compare("none", deviceName, true) == 0)
            {
                XRSettings.LoadDeviceByName("None");

                Enabled = false;

                FinalizeLoad();
            }
            else if (string.Compare(XRSettings.loadedDeviceName, deviceName, true) == 0)
            {
                // The requested device is already loaded, so nothing is reloaded and Enabled stays
                // as it was.
                FinalizeLoad();
            }
            else if(Supports(deviceName))
            {
                Enabled = false;

                ExecutionRunner.BeginCoroutine(LoadDevice(deviceName));
            }
            else
            {
                Debug.LogError("[VRSDK] Trying to load unsupported SDK " + deviceName);

                // Loading still finishes with Enabled unchanged, so Type follows whatever XR state
                // already held.
                FinalizeLoad();
            }
        }

        public void LoadFirst()
        {
            if (IsLoaded)
                return;

            if (IsLoading)
                return;

            IsLoading = true;

            Enabled = false;

            var devices = XRSettings.supportedDevices;
            for(var i = 0; i < devices.Length; i++)
            {
                var d = devices[i];
                // Takes the first entry that isn't "none"; for example, a list of None then OpenVR
                // loads OpenVR.
                if (string.Compare("none", d, true) != 0)
                {
                    ExecutionRunner.BeginCoroutine(LoadDevice(d));
                    // Returns here so FinalizeLoad runs from the coroutine once the device is
                    // enabled.
                    return;
                }
            }

            // Reached when the list is empty or holds only "none"; XR stays disabled, so Type
            // becomes None.
            Debug.LogError("[VRSDK] No valid VR SDK specified in player settings");
            FinalizeLoad();
        }

        public bool Supports(string deviceName)
        {
            var devices = XRSettings.supportedDevices;
            for (var i = 0; i < devices.Length; i++)
            {
                var d = devices[i];
                if (string.Compare(d, deviceName, true) == 0)
                    return true;
            }

            return false;
        }

        private IEnumerator LoadDevice(string newDevice)
        {
            XRSettings.LoadDeviceByName(newDevice);
            yield return null;
            Enabled = true;

            FinalizeLoad();
        }

        private void FinalizeLoad()
        {
            IsLoading = false;
            IsLoaded = true;

            if (!Enabled)
            {
                Type = VRSDKType.None;
            }
            else
            {
                // Lowercased so the switch matches device names in any case.
                var loadedName = XRSettings.loadedDeviceName.ToLower();
                switch (loadedName)
                {
                    case "openvr":
                        {
                            Type = VRSDKType.OpenVR;

                            var model = XRDevice.model.ToLower();

                            // Checked in order against the lowercased model; for example, a model
                            // containing "vive" gives HTCVive, and an OpenVR headset matching none
                            // of these becomes Unknown.
                            if (model.Contains("vive"))
                                ModelType = VRSDKModelType.HTCVive;
                            else if (model.Contains("oculus"))
                                ModelType = VRSDKModelType.OculusRift;
                            else if (model.Contains("windows mixed reality") || model.Contains("lenovo explorer") || model.Contains("acer ah100"))
                                ModelType = VRSDKModelType.WindowsMixedReality;
                            else
                                ModelType = VRSDKModelType.Unknown;
                        }
                        break;

                    case "oculus":
                        {
                            Type = VRSDKType.Oculus;
                            ModelType = VRSDKModelType.OculusRift;
                        }
                        break;

                    default:
                        Type = VRSDKType.None;
                        ModelType = VRSDKModelType.Unknown;
                        break;
                }
            }

            Debug.Log(string.Format("[VRSDK] Loaded SDK {0} (model: {1}) - derived from: {2} / {3}", Type, ModelType, XRSettings.loadedDeviceName, XRDevice.model));
        }
    }
}
