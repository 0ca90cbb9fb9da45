/// <summary>
/// Who interacts with an object: the human in the headset or a cat on a gamepad.
/// </summary>
public enum InteractSource
{
    Human,
    Cat,
}
