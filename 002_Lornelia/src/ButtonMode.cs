/// <summary>
/// Indicates when a `SerializedMethod` button should be enabled.
/// </summary>
public enum ButtonMode
{
    /// <summary>
    /// AlwaysEnabled is the default value, so the button is enabled in and out of play mode.
    /// </summary>
    AlwaysEnabled,

    /// <summary>
    /// Enabled only while in play mode.
    /// </summary>
    EnabledInPlayMode,

    /// <summary>
    /// Disabled only while in play mode.
    /// </summary>
    DisabledInPlayMode
}
