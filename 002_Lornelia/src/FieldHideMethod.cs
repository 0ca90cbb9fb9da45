/// <summary>
/// Specifies when a field should be hidden in the inspector.
/// </summary>
public enum FieldHideMethod
{
    /// <summary>
    /// Field will never be shown in the Unity editor inspector.
    /// </summary>
    Invisible,

    /// <summary>
    /// Field will simply draw as an (unobtrusive) area of blank space, but property bindings will still be created.
    /// </summary>
    Blank,

    /// <summary>
    /// Field will not draw and no property bindings will be created.
    /// </summary>
    NoHeight
}
