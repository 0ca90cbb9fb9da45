/*
 * VRRig exposes a rig's head and hand transforms. VRRigGameSystem chooses a VR SDK from
 * command-line flags, waits for it to load in a coroutine, then enables the matching rig. It
 * creates the left and right tracked controllers on that rig's hands and registers them with the
 * input system. It also builds an HMD wrapper on the rig's head and raises OnVRRigInitializedEvent
 * with whether setup worked.
 */
using UnityEngine;
using UnityEngine.XR;

namespace Lornelia.VR
{
    public class VRRig : MonoBehaviour
    {
        [SerializeField]
        private Transform headObject;
        [SerializeField]
        private Transform leftHandObject;
        [SerializeField]
        private Transform rightHandObject;

        public Transform Transform => transform;
        public Transform Head => headObject;
        public Transform LeftHand => leftHandObject;
        public Transform RightHand => rightHandObject;

        /// <summary>
        /// Enabling or disabling activates or deactivates the whole rig GameObject, so at most one
        /// rig should be active at a time.
        /// </summary>
        public void Enable() => gameObject.SetActive(true);
        public void Disable() => gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs the input system because InitializeRig registers the created controllers with it.
    /// </summary>
    [Dependencies(typeof(Input.InputGameSystem))]
    public class VRRigGameSystem : MonoBehaviour, IGameSystem
    {
        /// <summary>
        /// The bool argument is true when a rig was set up and false when the loaded SDK type is
        /// unsupported.
        /// </summary>
        public event ContextEventHandler<bool> OnVRRigInitializedEvent;

        public bool IsInitialized { get; private set;}
        public VRSDK SDK { get; private set; }
        public Input.ITrackedInputController LeftController { get; private set; }
        public Input.ITrackedInputController RightController { get; private set; }
        public IVRHMD HMD { get; private set; }
        public VRRig ActiveVRRig { get; private set; }
        /// <summary>
        /// Set once setup has finished, whether it worked or not. Other systems poll this flag to
        /// wait for ActiveVRRig.
        /// </summary>
        public bool IsVRRigInitialized { get; private set; }

        [Header("Oculus")]
        [SerializeField]
        private VRRig oculusVRRig;
        [SerializeField]
        private Input.OculusInputConfig leftOculusInput;
        [SerializeField]
        private Input.OculusInputConfig rightOculusInput;

        [Header("OpenVR")]
        [SerializeField]
        private VRRig openVRRig;
        [SerializeField]
        private Input.OpenVRInputConfig leftOpenVRInput;
        [SerializeField]
        private Input.OpenVRInputConfig rightOpenVRInput;

        [Header("No VR")]
        [SerializeField]
        private VRRig noVRRig;
        
        /// <summary>
        /// Per-build switches. Because NoVR is false, a -novr flag is ignored and selection falls
        /// through to LoadFirst.
        /// </summary>
        public bool OpenVRSupported => true;
        public bool OculusSupported => true;
        public bool NoVRSupported => false;

        public void Initialize()
        {
            // All rigs start disabled so that InitializeRig enables only the one matching the
            // loaded SDK.
            oculusVRRig?.Disable();
            openVRRig?.Disable();
            noVRRig?.Disable();

            SDK = new VRSDK();

            // Flags are checked in order, so with both -oculus and -openvr given, Oculus wins.
            if (CommandLine.Has("-oculus") && OculusSupported)
            {
                SDK.Load("Oculus");
            }
            else if (CommandLine.Has("-openvr") && OpenVRSupported)
            {
                SDK.Load("OpenVR");
            }
            else if (CommandLine.Has("-novr") && NoVRSupported)
            {
                SDK.Load("None");
            }
            else
            {
                // With no usable flag, the SDK system picks its own first available SDK.
                SDK.LoadFirst();
            }

            // The SDK may not finish loading in the same frame, so rig setup waits in a coroutine.
            StartCoroutine(InitializeRoutine());
        }
        
        public void Dispose()
        {
            // Controllers stay null when their input config was not set or setup failed, hence the
            // null-conditional calls.
            LeftController?.Dispose();
            RightController?.Dispose();
            HMD?.Dispose();
        }

        private System.Collections.IEnumerator InitializeRoutine()
        {
            // Checks once per frame until the SDK reports it is loaded.
            while (!SDK.IsLoaded)
            {
                yield return null;
            }

            bool success = InitializeRig();

            // Both flags become true even when setup failed. Success is reported only through the
            // event argument.
            IsInitialized = true;
            IsVRRigInitialized = true;
            EventUtil.Raise(success, OnVRRigInitializedEvent);
        }

        private bool InitializeRig()
        {
            Input.InputGameSystem inputSystem = Game.GetSystem<Input.InputGameSystem>();

            switch (SDK.Type)
            {
                case VRSDKType.None:
                    // Unreachable as a success path while NoVRSupported is false, so a None SDK
                    // always reports failure.
                    if (!NoVRSupported)
                    {
                        Debug.LogError("[VRRigGameSystem] NoVR not supported in this build");
                        return false;
                    }

                    noVRRig.Enable();
                    ActiveVRRig = noVRRig;

                    Debug.Log("[VRRigGameSystem] Initialized NoVR rig");
                    break;

                case VRSDKType.Oculus:
                    if (!OculusSupported)
                    {
                        Debug.LogError("[VRRigGameSystem] Oculus not supported in this build");
                        return false;
                    }

                    oculusVRRig.Enable();
                    ActiveVRRig = oculusVRRig;

                    // A missing input config skips this hand, leaving LeftController null.
                    if(leftOculusInput != null)
                    {
                        // The first argument is 0 for the left hand and 1 for the right, matching
                        // the OpenVR branch below.
                        Input.OculusInputController leftOculusVRInput = new Input.OculusInputController(0, oculusVRRig.LeftHand);
                        leftOculusVRInput.SetConfig(leftOculusInput);
                        inputSystem.AddInputController(leftOculusVRInput);
                        LeftController = leftOculusVRInput;
                    }

                    if(rightOculusInput != null)
                    {
                        Input.OculusInputController rightOculusVRInput = new Input.OculusInputController(1, oculusVRRig.RightHand);
                        rightOculusVRInput.SetConfig(rightOculusInput);
                        inputSystem.AddInputController(rightOculusVRInput);
                        RightController = rightOculusVRInput;
                    }

                    // The HMD wrapper registers its own Update callback and is released in
                    // Dispose.
                    HMD = new UnityVRHMD(oculusVRRig.Head);
                    Debug.Log("[VRRigGameSystem] Initialized Oculus rig (product: " + OVRPlugin.productName + ")");
                    break;

                case VRSDKType.OpenVR:
                    if (!OpenVRSupported)
                    {
                        Debug.LogError("[VRRigGameSystem] OpenVR not supported in this build");
                        return false;
                    }

                    openVRRig.Enable();
                    ActiveVRRig = openVRRig;
                    if(leftOpenVRInput != null)
                    {
                        Input.OpenVRInputController leftOpenVRInputController = new Input.OpenVRInputController(0, openVRRig.LeftHand);
                        leftOpenVRInputController.SetConfig(leftOpenVRInput);
                        inputSystem.AddInputController(leftOpenVRInputController);
                        LeftController = leftOpenVRInputController;
                    }
                    if(rightOpenVRInput != null)
                    {
                        Input.OpenVRInputController rightOpenVRInputController = new Input.OpenVRInputController(1, openVRRig.RightHand);
                        rightOpenVRInputController.SetConfig(rightOpenVRInput);
                        inputSystem.AddInputController(rightOpenVRInputController);
                        RightController = rightOpenVRInputController;
                    }
                    HMD = new UnityVRHMD(openVRRig.Head);
                    Debug.Log("[VRRigGameSystem] Initialized OpenVR rig (model: " + XRDevice.model + ")");
                    break;

                // Any other SDK type leaves no rig enabled and ActiveVRRig null.
                default:
                    Debug.LogError($"[VRRigGameSystem] {SDK.Type.ToString()} SDK not supported in this build");
                    return false;
            }

            return true;
        }
    }
}
