public enum GameMode
{
    Normal
}
