namespace SonVibration
{
  public class SettableHeight : Singleton<SettableHeight>
  {
    /// <summary>
    /// No range is enforced, and it starts at zero.
    /// </summary>
    public float height;
  }
}
