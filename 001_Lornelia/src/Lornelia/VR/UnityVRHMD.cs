/*
 * Wraps Unity's XR device and settings as an IVRHMD. It polls the headset's user-presence sensor
 * every Update and raises OnUserPresentEvent or OnUserNotPresentEvent only when that state flips.
 * The constructor registers the polling callback, and Dispose must be called to remove it.
 */
using Lornelia;
using UnityEngine;
using UnityEngine.XR;

namespace Lornelia.VR
{
    public class UnityVRHMD : IVRHMD
    {
        public event System.Action OnUserPresentEvent;
        public event System.Action OnUserNotPresentEvent;

        public bool IsPresent => XRDevice.isPresent;
        public bool SupportsUserPresence => XRDevice.userPresence != UserPresenceState.Unsupported;
        public bool IsUserPresent => isUserPresent;
        public Transform Transform { get; private set; }
        public float RefreshRate => XRDevice.refreshRate;
        /// <summary>
        /// Reads and writes Unity's viewport scale for XR rendering.
        /// </summary>
        public float RenderScale { get {return XRSettings.renderViewportScale;} set { XRSettings.renderViewportScale = value; }}

        private bool isUserPresent;

        public UnityVRHMD(Transform transform)
        {
            Transform = transform;

            // Headsets without a presence sensor are treated as always worn, and OnUpdate never
            // changes this flag for them.
            if (!SupportsUserPresence)
            {
                isUserPresent = true;
            }

            UnityPostCallback.Add(EUnityCallback.Update, OnUpdate);
        }

        public void Dispose()
        {
            UnityPostCallback.Remove(EUnityCallback.Update, OnUpdate);
        }

        private bool OnUpdate()
        {
            if (SupportsUserPresence)
            {
                // Only a change between Present and NotPresent raises an event. An Unknown reading
                // leaves the flag and events untouched.
                if (isUserPresent && XRDevice.userPresence == UserPresenceState.NotPresent)
                {
                    isUserPresent = false;
                    EventUtil.Raise(OnUserNotPresentEvent);
                }
                else if (!isUserPresent && XRDevice.userPresence == UserPresenceState.Present)
                {
                    isUserPresent = true;
                    EventUtil.Raise(OnUserPresentEvent);
                }
            }
            return true;
        }

        public void Recenter()
        {
            // Resets the tracking origin to the headset's current pose.
            InputTracking.Recenter();
        }
    }
}
