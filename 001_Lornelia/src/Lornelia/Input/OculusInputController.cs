/*
 * Reads an Oculus controller each frame through OVRInput and forwards the results to the input
 * actions named in an OculusInputConfig. Update walks the config's mappings in order: digital
 * inputs press and release ButtonInputActions on their down and up edges, and analog axes are
 * copied into axis actions. Axis-to-button mappings apply threshold tests, with a per-mapping flag
 * so that Press and Release are called once per crossing. SetConfig must be called before Update
 * does anything, and Rumble drives haptics on this controller's channel.
 */
using System.Collections;
using UnityEngine;

namespace Lornelia.Input {
    /// <summary>
    /// Initialize and Dispose do nothing, so all state comes from the constructor and SetConfig.
    /// </summary>
    public class OculusInputController : ITrackedInputController {
        OculusInputConfig inputConfig;
        /// <summary>
        /// One flag per mapping index telling whether an axis-to-button mapping currently holds its
        /// button; only the two axis-to-button cases read or write it.
        /// </summary>
        bool[] lastFrameAxisToButtonPressed;

        /// <summary>
        /// Index into OVRHaptics.Channels used by RumbleRoutine.
        /// </summary>
        int controllerIndex;

        /// <summary>
        /// Both properties report false until a config is set, because the controller mask comes
        /// from it.
        /// </summary>
        public bool IsConnected => inputConfig != null && OVRInput.IsControllerConnected(inputConfig.controllerMask);
        public bool IsTracking => inputConfig != null && OVRInput.GetControllerPositionTracked(inputConfig.controllerMask);
        public Transform Transform { get; private set; }

        public OculusInputController(int controllerIndex, Transform transform) {
            this.controllerIndex = controllerIndex;
            Transform = transform;
        }

        public void Initialize() {
        }

        public void Dispose() {
        }

        public void Update() {
            // Without a config there are no mappings and no flag array yet, so nothing is read.
            if(inputConfig == null) {
                return;
            }

            OVRInput.Controller activeController = inputConfig.controllerMask;
            for (int i = 0; i < inputConfig.mapping.Length; i++) {
                // For generality and multiple mappings from a controller input to the same action,
                // don't convert mapping to an if/else-if when using a switch statement
                var mapping = inputConfig.mapping[i];
                // All three action references are taken up front, but each case uses only the one
                // its kind needs.
                var buttonInputAction = mapping.buttonInputAction;
                var axis1DInputAction = mapping.axis1DInputAction;
                var axis2DInputAction = mapping.axis2DInputAction;

                // Each mapping is handled on its own, so several mappings may press the same
                // ButtonInputAction, and its press count keeps it down until all of them release.
                switch (mapping.mappingType) {
                    case MappingType.Button:
                        switch(mapping.buttonType) {
                            case OculusInputConfig.ButtonType.Button:
                                // GetDown and GetUp report only the frame of the change, so each
                                // physical press yields one Press and one Release and the action's
                                // count stays balanced.
                                if(OVRInput.GetDown(mapping.button, activeController)) {
                                    buttonInputAction.Press();
                                }

                                if (OVRInput.GetUp(mapping.button, activeController)) {
                                    buttonInputAction.Release();
                                }
                                break;
                            case OculusInputConfig.ButtonType.Touch:
                                if (OVRInput.GetDown(mapping.touchButton, activeController)) {
                                    buttonInputAction.Press();
                                }

                                if (OVRInput.GetUp(mapping.touchButton, activeController)) {
                                    buttonInputAction.Release();
                                }
                                break;
                            case OculusInputConfig.ButtonType.NearTouch:
                                if (OVRInput.GetDown(mapping.nearTouchButton, activeController)) {
                                    buttonInputAction.Press();
                                }

                                if (OVRInput.GetUp(mapping.nearTouchButton, activeController)) {
                                    buttonInputAction.Release();
                                }
                                break;
                        }
                        break;
                    case MappingType.Axis1D:
                        // Written every frame, so the action always carries the current axis value
                        // while this config is active.
                        axis1DInputAction.SetValue(OVRInput.Get(mapping.axis1D, activeController));
                        break;
                    case MappingType.Axis2D:
                        axis2DInputAction.SetValue(OVRInput.Get(mapping.axis2D, activeController));
                        break;
                    case MappingType.Axis1DToButton:
                        // Turns an analog axis into a button by a threshold test. For example,
                        // with GreaterThan and 0.5, a trigger at 0.7 is pressing; if the flag was
                        // false, Press is called and the flag set, later frames at 0.6 do nothing,
                        // and the first frame at 0.3 calls Release and clears the flag.
                        float input1D = OVRInput.Get(mapping.axis1D, activeController);
                        bool wasPressedLastFrame = lastFrameAxisToButtonPressed[i];

                        bool input1DIsPressingButton = false;

                        switch(mapping.axisComparisonMethod) {
                            case AxisComparision.Equal: input1DIsPressingButton = input1D == mapping.axisComparisonValue; break;
                            case AxisComparision.NotEqual: input1DIsPressingButton = input1D != mapping.axisComparisonValue; break;
                            case AxisComparision.GreaterThan: input1DIsPressingButton = input1D > mapping.axisComparisonValue; break;
                            case AxisComparision.LessThan: input1DIsPressingButton = input1D < mapping.axisComparisonValue; break;
                            case AxisComparision.AbsGreaterThan: input1DIsPressingButton = Mathf.Abs(input1D) > mapping.axisComparisonValue; break;
                            case AxisComparision.AbsLessThan: input1DIsPressingButton = Mathf.Abs(input1D) < mapping.axisComparisonValue; break;
                            // Any other comparison value leaves the result false, so the mapping
                            // never presses.
                            default: break;
                        }

                        // Acting only when the test result differs from the stored flag gives one
                        // Press per crossing instead of one per frame.
                        if(input1DIsPressingButton && !wasPressedLastFrame) {
                            lastFrameAxisToButtonPressed[i] = true;
                            buttonInputAction.Press();
                        } else if(!input1DIsPressingButton && wasPressedLastFrame) {
                            lastFrameAxisToButtonPressed[i] = false;
                            buttonInputAction.Release();
                        }
                        break;
                    case MappingType.Axis2DToButton:
                        Vector2 input2D = OVRInput.Get(mapping.axis2D, activeController);
                        // This reuses the variable declared in the Axis1DToButton case, since all
                        // cases of a switch share one scope.
                        wasPressedLastFrame = lastFrameAxisToButtonPressed[i];

                        bool input2DXIsPressingButton = false;
                        bool input2DYIsPressingButton = false;

                        switch(mapping.axisXComparisonMethod) {
                            case AxisComparision.Equal: input2DXIsPressingButton = input2D.x == mapping.axisXComparisonValue; break;
                            case AxisComparision.NotEqual: input2DXIsPressingButton = input2D.x != mapping.axisXComparisonValue; break;
                            case AxisComparision.GreaterThan: input2DXIsPressingButton = input2D.x > mapping.axisXComparisonValue; break;
                            case AxisComparision.LessThan: input2DXIsPressingButton = input2D.x < mapping.axisXComparisonValue; break;
                            case AxisComparision.AbsGreaterThan: input2DXIsPressingButton = Mathf.Abs(input2D.x) > mapping.axisXComparisonValue; break;
                            case AxisComparision.AbsLessThan: input2DXIsPressingButton = Mathf.Abs(input2D.x) < mapping.axisXComparisonValue; break;
                            default: break;
                        }

                        switch(mapping.axisYComparisonMethod) {
                            case AxisComparision.Equal: input2DYIsPressingButton = input2D.y == mapping.axisYComparisonValue; break;
                            case AxisComparision.NotEqual: input2DYIsPressingButton = input2D.y != mapping.axisYComparisonValue; break;
                            case AxisComparision.GreaterThan: input2DYIsPressingButton = input2D.y > mapping.axisYComparisonValue; break;
                            case AxisComparision.LessThan: input2DYIsPressingButton = input2D.y < mapping.axisYComparisonValue; break;
                            case AxisComparision.AbsGreaterThan: input2DYIsPressingButton = Mathf.Abs(input2D.y) > mapping.axisYComparisonValue; break;
                            case AxisComparision.AbsLessThan: input2DYIsPressingButton = Mathf.Abs(input2D.y) < mapping.axisYComparisonValue; break;
                            default: break;
                        }

                        // Both axes must pass to press, and a failure on either one releases; for
                        // example, AbsGreaterThan 0.8 on X with LessThan 0.2 on Y holds only while
                        // the stick is far left or right and not pushed up past 0.2.
                        if(input2DXIsPressingButton && input2DYIsPressingButton && !wasPressedLastFrame) {
                            lastFrameAxisToButtonPressed[i] = true;
                            buttonInputAction.Press();
                        } else if((!input2DXIsPressingButton || !input2DYIsPressingButton) && wasPressedLastFrame) {
                            lastFrameAxisToButtonPressed[i] = false;
                            buttonInputAction.Release();
                        }
                        break;
                    case MappingType.ButtonToAxis1D:
                        switch(mapping.buttonType) {
                            case OculusInputConfig.ButtonType.Button:
                                // The axis value changes only on the down and up edges, so it
                                // stays at axisValueOnPress while the input is held and at 0
                                // afterwards.
                                if(OVRInput.GetDown(mapping.button, activeController)) {
                                    axis1DInputAction.SetValue(mapping.axisValueOnPress);
                                }

                                if (OVRInput.GetUp(mapping.button, activeController)) {
                                    axis1DInputAction.SetValue(0);
                                }
                                break;
                            case OculusInputConfig.ButtonType.Touch:
                                if (OVRInput.GetDown(mapping.touchButton, activeController)) {
                                    axis1DInputAction.SetValue(mapping.axisValueOnPress);
                                }

                                if (OVRInput.GetUp(mapping.touchButton, activeController)) {
                                    axis1DInputAction.SetValue(0);
                                }
                                break;
                            case OculusInputConfig.ButtonType.NearTouch:
                                if (OVRInput.GetDown(mapping.nearTouchButton, activeController)) {
                                    axis1DInputAction.SetValue(mapping.axisValueOnPress);
                                }

                                if (OVRInput.GetUp(mapping.nearTouchButton, activeController)) {
                                    axis1DInputAction.SetValue(0);
                                }
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public void Rumble(float power, float duration) {
            // Power is clamped to 0..1 before the coroutine starts, which keeps the byte sample
            // below within 0 to 255.
            ExecutionRunner.BeginCoroutine(RumbleRoutine(Mathf.Clamp01(power), duration));
        }

        IEnumerator RumbleRoutine(float power, float duration) {
            TimeSince timeSinceStart = 0;
            // A single haptic sample scaled from power; for example, 0.5 gives 127.5, truncated to
            // 127.
            byte[] samples = { (byte)(power * 255) };

            // The loop yields once per frame and replays the one-sample clip each time, preempting
            // the channel, until timeSinceStart exceeds duration.
            while (timeSinceStart <= duration) {
                OVRHaptics.Channels[controllerIndex].Preempt(new OVRHapticsClip(samples, 1));
                
                yield return null;
            }
        }

        public void SetConfig(OculusInputConfig inputConfig) {
            // A button that an axis mapping of the old config still holds is released before the
            // per-mapping flags are reset, so it is not left pressed.
            for (int i = 0; this.inputConfig != null && i < lastFrameAxisToButtonPressed.Length; i++) {
                if (lastFrameAxisToButtonPressed[i]) {
                    this.inputConfig.mapping[i].buttonInputAction.Release();
                }
            }
            this.inputConfig = inputConfig;

            // Sized to the new mapping array so flag indexes match mapping indexes in Update;
            // every flag starts false.
            this.lastFrameAxisToButtonPressed = new bool[inputConfig.mapping.Length];
        }
    }
}
