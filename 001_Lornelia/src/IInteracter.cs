/// <summary>
/// Something that uses interactables.
/// </summary>
public interface IInteracter
{
    InteractSource InteractSource { get; }
}
