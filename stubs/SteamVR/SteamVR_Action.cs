// Stand-in for the SteamVR plug-in's input actions (engine plug-in, not available here): devices whose state the host sets.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Valve.VR
{
    public enum SteamVR_Input_Sources { Any, LeftHand, RightHand }
    public enum ETrackingResult { Uninitialized, Calibrating_InProgress, Calibrating_OutOfRange, Running_OK, Running_OutOfRange }

    public abstract class SteamVR_Action<T>
    {
        public readonly string name;
        public readonly Dictionary<SteamVR_Input_Sources, T> values = new Dictionary<SteamVR_Input_Sources, T>();

        protected SteamVR_Action(string name) { this.name = name; }
        public override string ToString() => name;

        // The states of the sources a query names (Any: every source).
        protected IEnumerable<T> Of(SteamVR_Input_Sources source) =>
            values.Where(kv => source == SteamVR_Input_Sources.Any || kv.Key == source).Select(kv => kv.Value);
    }

    public class SteamVR_Action_Boolean : SteamVR_Action<(bool on, int frame)>
    {
        public SteamVR_Action_Boolean(string name) : base(name) { }
        public bool GetStateDown(SteamVR_Input_Sources source) => Of(source).Any(v => v.on && v.frame == Time.frameCount);
        public bool GetStateUp(SteamVR_Input_Sources source) => Of(source).Any(v => !v.on && v.frame == Time.frameCount);

        public void SetState(SteamVR_Input_Sources source, bool state)
        {
            if (values.GetValueOrDefault(source).on != state) values[source] = (state, Time.frameCount + 1);
        }
    }

    public class SteamVR_Action_Single : SteamVR_Action<float>
    {
        public SteamVR_Action_Single(string name) : base(name) { }
        public float GetAxis(SteamVR_Input_Sources source) => Of(source).OrderByDescending(MathF.Abs).FirstOrDefault();
    }

    public class SteamVR_Action_Vector2 : SteamVR_Action<Vector2>
    {
        public SteamVR_Action_Vector2(string name) : base(name) { }
        public Vector2 GetAxis(SteamVR_Input_Sources source) => Of(source).OrderByDescending(v => v.magnitude).FirstOrDefault();
        public void SetAxis(SteamVR_Input_Sources source, Vector2 value) => values[source] = value;
    }

    public class SteamVR_Action_Pose : SteamVR_Action<(bool connected, ETrackingResult tracking)>
    {
        public SteamVR_Action_Pose(string name) : base(name) { }
        public bool GetDeviceIsConnected(SteamVR_Input_Sources source) => Of(source).Any(v => v.connected);

        public ETrackingResult GetTrackingResult(SteamVR_Input_Sources source) =>
            Of(source).Select(v => v.tracking).OrderByDescending(r => r == ETrackingResult.Running_OK).FirstOrDefault();

        public void SetConnected(SteamVR_Input_Sources source, bool connected) =>
            values[source] = (connected, values.GetValueOrDefault(source).tracking);

        public void SetTrackingResult(SteamVR_Input_Sources source, ETrackingResult result) =>
            values[source] = (values.GetValueOrDefault(source).connected, result);
    }

    public class SteamVR_Action_Vibration : SteamVR_Action<(float secondsFromNow, float duration, float frequency, float amplitude, int frame)>
    {
        public SteamVR_Action_Vibration(string name) : base(name) { }

        public void Execute(float secondsFromNow, float durationSeconds, float frequency, float amplitude, SteamVR_Input_Sources inputSource) =>
            values[inputSource] = (secondsFromNow, durationSeconds, frequency, amplitude, Time.frameCount);
    }
}
