/*
 * While a Train-tagged collider is inside the trigger, shows one of three wave objects, chosen
 * from the protection currently set in GameManagerSon, and switches the Tremblable's isActive on
 * for the same span.
 */
using UnityEngine;

namespace SonVibration
{
  public class WaveTrigger : MonoBehaviour
  {
    public GameObject mDefaultWave;
    public GameObject mMerlonWave;
    public GameObject mWallWave;

    public Tremblable tremblable;

    private bool mbIsActive;
    private GameObject mActualWave;
	
    void OnTriggerEnter (Collider other)
    {
      if (other.CompareTag ("Train")) {
        mbIsActive = true;

        // A protection value outside these three cases leaves mActualWave at its previous value,
        // which is null before the first entry.
        switch (GameManagerSon.Instance.mProtection) {
          case MoyenProtection.EcranAntibruit:
          mActualWave = mWallWave;
          break;
				
          case MoyenProtection.MerlonAcoustique:
          mActualWave = mMerlonWave;
          break;

          case MoyenProtection.Rien :
          mActualWave = mDefaultWave;
          break;
        }
        mActualWave.SetActive (true);
        tremblable.isActive = true;
      }
    }

    void OnTriggerExit (Collider other)
    {
      if (other.CompareTag ("Train")) {
        tremblable.isActive = false;
        mbIsActive = false;
        // Before hiding, the wave's texture offset is set to (1, 0), whereas VibrationWaveTrigger
        // zeroes its own offset on entry.
        mActualWave.renderer.material.mainTextureOffset = new Vector2 (1, 0);
        mActualWave.SetActive (false);
      }
    }
  }
}
