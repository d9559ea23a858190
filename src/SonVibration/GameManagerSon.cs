namespace SonVibration
{
  public class GameManagerSon : Singleton<GameManagerSon>
  {
    /// <summary>
    /// Starts at Rien; nothing in this class changes it.
    /// </summary>
    public MoyenProtection mProtection = MoyenProtection.Rien;
  }
}
