public enum InteractSource
{
    Human,
    Cat,
}
