/// <summary>
/// Something a human or a cat can use by touch.
/// </summary>
public interface IInteractable
{
    bool CanInteract(IInteracter interacter);
    void DoInteract(IInteracter sender);
}
