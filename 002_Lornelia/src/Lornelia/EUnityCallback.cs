namespace Lornelia
{
    /// <summary>
    /// Base unity callbacks.
    /// </summary>
    public enum EUnityCallback
    {
        /// <summary>
        /// UPDATE is the default value for an unset field.
        /// </summary>
        UPDATE,
        LATE_UPDATE,
        FIXED_UPDATE
    }
}
