/// <summary>
/// The phase of a round: cats joining, the round running, or its end screen.
/// </summary>
public enum GameState
{
    Start,
    Playing,
    End,
}
