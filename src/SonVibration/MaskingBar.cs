using UnityEngine;

namespace SonVibration
{
  /// <summary>
  /// Covers a share mfPercentage of its bar, drawn as its width.
  /// </summary>
  public class MaskingBar : MonoBehaviour
  {
    public float mfPercentage = 1.0f;

    void Update ()
    {
      transform.localScale = new Vector3 (mfPercentage, 1, 1);
    }
  }
}
