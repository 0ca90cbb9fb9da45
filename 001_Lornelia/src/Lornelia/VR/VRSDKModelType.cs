namespace Lornelia.VR
{
    /// <summary>
    /// The headset family of the loaded XR device.
    /// </summary>
    public enum VRSDKModelType
    {
        Unknown,
        HTCVive,
        OculusRift,
        WindowsMixedReality
    }
}
