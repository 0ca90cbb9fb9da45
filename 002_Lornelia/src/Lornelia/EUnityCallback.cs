namespace Lornelia
{
    /// <summary>
    /// Base unity callbacks.
    /// </summary>
    public enum EUnityCallback
    {
        /// <summary>
        /// Update is the default value for an unset field.
        /// </summary>
        Update,
        LateUpdate,
        FixedUpdate
    }
}
