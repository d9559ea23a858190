using UnityEngine;
using UnityEngine.UI;

namespace SonVibration
{
  /// <summary>
  /// A text at the house or on the rail, shown when its cause holds.
  /// </summary>
  public class Consequence : MonoBehaviour
  {
    public ConsequenceLocation location;
    public ConsequenceCause cause;
    public float value;
    public OndeVibration.Granulometrie granulometrie;

    /// <summary>
    /// Each comparison is strict, so a value equal to the threshold gives false.
    /// </summary>
    public bool NeedsActivation ()
    {
      var railway = RailwayEditor.Instance;
      switch (cause) {
        case ConsequenceCause.HeightIsGreaterThan:
        return railway.h > value;
        case ConsequenceCause.HeightIsLowerThan:
        return railway.h < value;
        case ConsequenceCause.BigDIsGreaterThan:
        return railway.D > value;
        case ConsequenceCause.BigDIsLowerThan:
        return railway.D < value;
        case ConsequenceCause.SmallDIsGreaterThan:
        return railway.d > value;
        case ConsequenceCause.SmallDIsLowerThan:
        return railway.d < value;
        case ConsequenceCause.GranulometrieIs:
        // GetGranulometrie throws when the text names no granulometrie, and so does this call.
        return TextGranulometrie.Instance.GetGranulometrie () == granulometrie;
        // Every cause not listed above tests that the granulometrie differs.
        default:
        return TextGranulometrie.Instance.GetGranulometrie () != granulometrie;
      }
    }

    public void Open ()
    {
      GetComponent<Text> ().enabled = true;
    }

    public void Close ()
    {
      GetComponent<Text> ().enabled = false;
    }
  }
}
