public enum GameState
{
    Start,
    Playing,
    End,
}
