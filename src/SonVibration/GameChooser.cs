namespace SonVibration
{
  public class GameChooser : Singleton<GameChooser>
  {
    public enum GameType
    {
      Son,
      Vibration
    }

    /// <summary>
    /// Starts as Son, the first value of the enum, until set.
    /// </summary>
    public GameType mGameType;
  }
}
