public enum GameState
{
    GAMEPLAY,
    PLAYING
}
