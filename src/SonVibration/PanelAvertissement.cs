using UnityEngine;
using UnityEngine.UI;

namespace SonVibration
{
  /// <summary>
  /// Hidden by scaling it to zero, so its singleton can still be found.
  /// </summary>
  public class PanelAvertissement : Singleton<PanelAvertissement>
  {
    public Text mText;
    public bool isOpen;

    void Awake ()
    {
      Close ();
    }

    public void Show (string message)
    {
      mText.text = message;
      isOpen = true;
      transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Called by the panel's close button.
    /// </summary>
    public void Close ()
    {
      isOpen = false;
      transform.localScale = Vector3.zero;
    }
  }
}
