using UnityEngine;

namespace SonVibration
{
  public class CameraShake : Singleton<CameraShake>
  {
    public float shake_intensity;
    private Vector3 restPosition;

    void Awake ()
    {
      restPosition = transform.position;
    }

    void Update ()
    {
      // Each frame the camera stands shake_intensity away from its rest position, in a random direction.
      float angle = Random.Range (0, 2 * Mathf.PI);
      transform.position = restPosition + new Vector3 (Mathf.Cos (angle), Mathf.Sin (angle), 0) * shake_intensity;
    }
  }
}
