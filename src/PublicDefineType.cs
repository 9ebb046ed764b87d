/// <summary>
/// Values shared by the play scene's scripts. MFGameController.GameState holds a GameState as an
/// int: 0 is play, 2 a won level and 6 a tutorial step; 7 is a masked board.
/// </summary>
public static class PublicDefineType
{
    public enum GameState
    {
        DOING = 0,
        PAUSE = 1,
        WIN = 2,
        LOSE = 3,
        HELP = 6,
    }

    /// <summary>
    /// a: clear every cube; b: meet the level's WinCondition.
    /// </summary>
    public enum WinType
    {
        a = 0,
        b = 1,
    }

    /// <summary>
    /// Compared with PLayerInfo.MODE; the daily challenge (mode 2) plays for drop items.
    /// </summary>
    public static class SpecialMode
    {
        public const byte DropItem = 2;
    }
}

/// <summary>
/// The int game state in which the cluster may be spun (guanxing): play.
/// </summary>
public static class GameState
{
    public const int START = (int)PublicDefineType.GameState.DOING;
}
