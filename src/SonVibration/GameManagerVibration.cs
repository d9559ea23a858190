using UnityEngine.UI;

namespace SonVibration
{
  public class GameManagerVibration : Singleton<GameManagerVibration>
  {
    public GameLevel gameType;
    public MesureDeVibration mMesureDeVibration = MesureDeVibration.PresDuRail;
    /// <summary>
    /// Shows the wave of the last train sent.
    /// </summary>
    public Image mOnde;
  }
}
