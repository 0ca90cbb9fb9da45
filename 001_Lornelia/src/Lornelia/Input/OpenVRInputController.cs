/*
 * Reads SteamVR actions each frame for one input source and forwards them to the input actions
 * named in an OpenVRInputConfig. Update does nothing until SetConfig has supplied a config. After
 * that, each Boolean mapping presses and releases its button on the state-change frames, and each
 * axis mapping copies the current value. Rumble hands haptics to the config's vibration action.
 */
using System.Collections;
using UnityEngine;
using Valve.VR;

namespace Lornelia.Input {
    public class OpenVRInputController : ITrackedInputController {
        OpenVRInputConfig inputConfig;
        bool[] lastFrameAxisToButtonPressed;

        int controllerIndex;

        /// <summary>
        /// Both checks go through the config's pose action and report false with no config set;
        /// tracking counts only while the result is Running_OK.
        /// </summary>
        public bool IsConnected => inputConfig != null && inputConfig.inputPose.GetDeviceIsConnected(inputConfig.inputSource);
        public bool IsTracking => inputConfig != null && inputConfig.inputPose.GetTrackingResult(inputConfig.inputSource) == ETrackingResult.Running_OK;
        public Transform Transform { get; private set; }

        public OpenVRInputController(int controllerIndex, Transform transform) {
            this.controllerIndex = controllerIndex;
            Transform = transform;
        }

        public void Initialize() {
        }

        public void Dispose() {
        }

        public void Update() {
            if(inputConfig == null) {
                return;
            }

            for (int i = 0; i < inputConfig.mapping.Length; i++) {
                // For generality and multiple mappings from a controller input to the same action,
                // don't convert mapping to an if/else-if when using a switch statement
                var mapping = inputConfig.mapping[i];
                var buttonInputAction = mapping.buttonInputAction;
                var axis1DInputAction = mapping.axis1DInputAction;
                var axis2DInputAction = mapping.axis2DInputAction;

                switch (mapping.actionType) {
                    case OpenVRInputConfig.ActionType.Boolean:
                        // A mapping whose SteamVR action is unassigned is skipped, and the loop
                        // moves on to the next mapping.
                        if (mapping.steamVRBooleanAction == null) {
                            continue;
                        }

                        // GetStateDown and GetStateUp are true only on the frame of the change, so
                        // Press and Release calls stay paired.
                        if (mapping.steamVRBooleanAction.GetStateDown(inputConfig.inputSource)) {
                            buttonInputAction.Press();
                        }

                        if (mapping.steamVRBooleanAction.GetStateUp(inputConfig.inputSource)) {
                            buttonInputAction.Release();
                        }
                        break;
                    case OpenVRInputConfig.ActionType.Axis1D:
                        if (mapping.steamVRAxis1DAction == null) {
                            continue;
                        }

                        // Copied every frame, so the axis action follows the live value.
                        axis1DInputAction.SetValue(mapping.steamVRAxis1DAction.GetAxis(inputConfig.inputSource));
                        break;
                    case OpenVRInputConfig.ActionType.Axis2D:
                        if (mapping.steamVRAxis2DAction == null) {
                            continue;
                        }

                        axis2DInputAction.SetValue(mapping.steamVRAxis2DAction.GetAxis(inputConfig.inputSource));
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Power is clamped to 0..1 before it is used as the vibration amplitude.
        /// </summary>
        public void Rumble(float power, float duration) {
            ExecutionRunner.BeginCoroutine(RumbleRoutine(Mathf.Clamp01(power), duration));
        }

        IEnumerator RumbleRoutine(float power, float duration) {
            // With no config or no vibration action assigned, nothing vibrates.
            if (inputConfig == null || inputConfig.hapticAction == null) {
                yield break;
            }

            // One call schedules the whole pulse: it starts now, lasts duration seconds, and runs
            // at a frequency of 1 / duration, so a duration of 0.5 gives 2.
            inputConfig.hapticAction.Execute(0, duration, 1 / duration, power, inputConfig.inputSource);
        }

        public void SetConfig(OpenVRInputConfig inputConfig) {
            this.inputConfig = inputConfig;

            this.lastFrameAxisToButtonPressed = new bool[inputConfig.mapping.Length];
        }
    }
}
