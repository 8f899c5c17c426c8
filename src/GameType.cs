/// <summary>
/// The saved "Mode" values that the scripts name.
/// </summary>
public enum GameType
{
    Singleplayer = 1,
    Multiplayers_Royale = 5
}
