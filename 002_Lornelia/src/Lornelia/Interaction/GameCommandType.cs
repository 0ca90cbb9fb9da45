/*
 * Enumerates game command kinds, mostly in opposing pairs such as Open and Close.
 */
namespace Lornelia.Interaction
{
    public enum GameCommandType
    {
        /// <summary>
        /// None has value zero, so it is the default for unset fields.
        /// </summary>
        None,
        Activate,
        Deactivate,
        Open,
        Close,
        Spawn,
        Destroy,
        Start,
        Stop,
        Add,
        Subtract,
        Increase,
        Decrease,
        Brighten,
        Darken,
        Positive,
        Negative
    }
}
