namespace Lornelia.VR
{
    /// <summary>
    /// The loaded XR runtime.
    /// </summary>
    public enum VRSDKType
    {
        None,
        Oculus,
        OpenVR
    }
}
