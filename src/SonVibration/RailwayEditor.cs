namespace SonVibration
{
  public class RailwayEditor : Singleton<RailwayEditor>
  {
    /// <summary>
    /// The track's height; D and d are the ballast's.
    /// </summary>
    public float h;
    public float D;
    public float d;
  }
}
