using UnityEngine;

namespace SonVibration
{
  /// <summary>
  /// The save panel, hidden by scaling it to zero, so GameObject.Find still finds it and its input field.
  /// </summary>
  public class SaveScreen : MonoBehaviour
  {
    void Awake ()
    {
      Close ();
    }

    /// <summary>
    /// Called by the save button.
    /// </summary>
    public void Open ()
    {
      transform.localScale = Vector3.one;
    }

    public void Close ()
    {
      transform.localScale = Vector3.zero;
    }
  }
}
