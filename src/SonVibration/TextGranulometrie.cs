using UnityEngine.UI;

namespace SonVibration
{
  public class TextGranulometrie : Singleton<TextGranulometrie>
  {
    public Text thisText;

    /// <summary>
    /// The granulometrie that the text names.
    /// </summary>
    public OndeVibration.Granulometrie GetGranulometrie ()
    {
      return (OndeVibration.Granulometrie)System.Enum.Parse (typeof(OndeVibration.Granulometrie), thisText.text);
    }
  }
}
