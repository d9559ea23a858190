using System.Collections.Generic;
using UnityEngine.UI;

namespace SonVibration
{
  internal static class SonVibrationExtensions
  {
    /// <summary>
    /// Sets the flag on every item alike; an empty list changes nothing.
    /// </summary>
    public static void ToggleInteractable (this List<Toggle> list, bool interactable)
    {
      foreach (var t in list) {
        t.interactable = interactable;
      }
    }

    public static void ButtonInteractable (this List<Button> list, bool interactable)
    {
      foreach (var b in list) {
        b.interactable = interactable;
      }
    }
  }
}
