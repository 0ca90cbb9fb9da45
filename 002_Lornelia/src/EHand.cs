/// <summary>
/// Hand indicator specifies which hand is holding an (interactable) object.
/// </summary>
public enum EHand
{
    /// <summary>
    /// NONE is the default value, so an unset field reads as no hand holding the object.
    /// </summary>
    NONE,
    LEFT,
    RIGHT,
    BOTH
}
