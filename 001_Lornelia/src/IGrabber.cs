/// <summary>
/// Something that holds grabbables.
/// </summary>
public interface IGrabber
{
}
