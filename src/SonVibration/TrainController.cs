/*
 * Drives one train pass at a time. SendTrain checks the active consequences, sets the signal light
 * and the vibration wave, locks the toggles and buttons, and plays the train audio. While the clip
 * plays, Update turns playback time into progress, moves the train between two transforms, shrinks
 * the masking bars and sets camera shake. When playback ends it unlocks the UI and may show the
 * victory screen. SaveSound and SaveVibrations write the clip, or the current wave's files, to a
 * desktop path named from an input field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

namespace SonVibration
{
  public class TrainController : Singleton<TrainController>
  {
    public AudioSource mAudioSource;
    public Transform mBeginPos;
    public Transform mEndPos;
    public bool mbIsComing;
    /// <summary>
    /// Progress of the pass from 0 to 1, used as the Lerp factor between mBeginPos and mEndPos.
    /// </summary>
    public float mfState;
    /// <summary>
    /// Divisor applied to the shake curve; a larger value gives weaker shake.
    /// </summary>
    public float mfVibrationAtenuation = 200;
    public MaskingBar mSonMask;
    public MaskingBar mVibrationMask;

    public GameObject victoryScreen;
    public Slider heightSlider;

    /// <summary>
    /// Passes since the last reset; SendTrain refuses new passes once it reaches 5.
    /// </summary>
    public int passageCount = 0;

    public Sprite vibroOndeRail;
    public Sprite vibroOndeMaison;
    public Sprite vibroOndeLoin;
    public Text nbPassagesText;

    public List<OndeVibration> maOndes = new List<OndeVibration>();

    public OndeVibration currentOnde;

    public List<Toggle> maToggles = new List<Toggle> ();
    public List<Button> maButtons = new List<Button> ();

    /// <summary>
    /// Filled once in Awake from every Consequence present in the scene at that moment.
    /// </summary>
    private List<Consequence> listConsequences = new List<Consequence> ();

    #region Events
    public static event TrainEvent OnParamsChanged;
    public delegate void TrainEvent();
    #endregion

    void Awake ()
    {
      mAudioSource.Stop ();

      var consequences = FindObjectsOfType<Consequence> ();
      foreach (var c in consequences) {
        listConsequences.Add (c);
      }
    }

    void Start ()
    {
      if (Feux.Instance != null) {
        Feux.Instance.canGo = true;
      }
      // Requires maOndes to hold at least one entry, or the index throws.
      currentOnde = maOndes [0];
    }
    
    void Update ()
    {      
      transform.position = Vector3.Lerp (mBeginPos.position, mEndPos.position, mfState);
      if (mbIsComing) {
        if (mSonMask != null) {
          mSonMask.mfPercentage = 1 - mfState;
        }
        if (mVibrationMask != null) {
          mVibrationMask.mfPercentage = 1 - mfState;
        }
        if (CameraShake.Instance != null) {
          // A parabola that peaks at mfState 0.5: -3.42857*0.25 + 3.42857*0.5 - 0.0285714 ≈ 0.829,
          // and divided by the default 200 this gives about 0.0041. At 0 and 1 it is slightly
          // negative.
          CameraShake.Instance.shake_intensity = ((-3.42857f * (mfState * mfState)) + (3.42857f * mfState) - 0.0285714f) / mfVibrationAtenuation;
        }
        if (mAudioSource.isPlaying) {          
          // Progress is the fraction of the clip played, so 3 s into a 12 s clip gives 0.25.
          mfState = mAudioSource.time / mAudioSource.clip.length;
        }  
        else {
          // Playback has stopped, so the pass ends: the UI locked by SendTrain is unlocked, and
          // progress returns to 0, which puts the train back at mBeginPos on the next frame.
          mbIsComing = false;
          maToggles.ToggleInteractable (true);
          maButtons.ButtonInteractable (true);
          mfState = 0.0f;

          // Victory needs the ground label to read exactly "Granit", the height slider within 0.05
          // of 2, and the College level.
          if (victoryScreen != null && TextGranulometrie.Instance.thisText.text == "Granit" && heightSlider.value > 1.95f && heightSlider.value < 2.05f && GameManagerVibration.Instance.gameType == GameLevel.College) {
            victoryScreen.SetActive (true);
          }
        }
      }
    }

    /// <summary>
    /// Fills both bars, the same value Update gives them at the start of a pass (1 - 0).
    /// </summary>
    public void HideMask ()
    {
      if (mSonMask != null) {
        mSonMask.mfPercentage = 1.0f;
      }
      if (mVibrationMask != null) {
        mVibrationMask.mfPercentage = 1.0f;
      }
    }
    
    public void CloseConsequences ()
    {
      foreach (var c in listConsequences) {
        c.Close ();
      }
    }
    
    public void SendTrain ()
    {
      // Ignored while a pass is running or once five passes have been made.
      if (mbIsComing || passageCount >= 5)
        return;

      CloseConsequences ();
      // Rail consequences take priority over house ones.
      var con = ShouldIStayOrShouldIGo ();

      // In the Vibration game a rail problem blocks the pass: the light turns red, a warning may
      // show, and nothing is played or counted.
      if (con != null && con.location == ConsequenceLocation.Rail && GameChooser.Instance.mGameType == GameChooser.GameType.Vibration) {
        Feux.Instance.canGo = false;
        if (con.location == ConsequenceLocation.Rail && !PanelAvertissement.Instance.isOpen) {
          PanelAvertissement.Instance.Show ("Probleme sur les rails, interdiction de circulation !");
        }
      } 
      else {
        if (GameChooser.Instance.mGameType == GameChooser.GameType.Vibration) {
          Feux.Instance.canGo = true;
          // If no wave matches, currentOnde becomes null and the shown sprite stays unchanged; the
          // pass still runs, but SaveVibrations then does nothing.
          currentOnde = OndeVibration.GetOndeFor (maOndes, GameManagerVibration.Instance.mMesureDeVibration, TextGranulometrie.Instance.GetGranulometrie (), RailwayEditor.Instance.h);
          if (currentOnde != null) {
            GameManagerVibration.Instance.mOnde.sprite = currentOnde.msOndeSprite;
          }
          if (!PanelAvertissement.Instance.isOpen) {
            if (con != null && con.location == ConsequenceLocation.Maison) {
              PanelAvertissement.Instance.Show ("Probleme sur la maison.");
            } else {
              PanelAvertissement.Instance.Show ("Aucun probleme.");
            }
          }
        }
      
        // Reached for every case except a blocked Vibration pass. The UI stays locked until Update
        // sees that playback has ended.
        maToggles.ToggleInteractable (false);
        maButtons.ButtonInteractable (false);
        if (VibrationWaveTrigger.Instance != null) {
          VibrationWaveTrigger.Instance.rendererMaison.material = VibrationWaveTrigger.Instance.maisonNormale;
        }
        mAudioSource.Play ();
        mbIsComing = true;
        passageCount++;

        if (nbPassagesText != null) {
          nbPassagesText.text = "Nombre de passages du train : " + passageCount;
        }
      }
    }

    public void SaveSound ()
    {
      // An empty save name aborts before the panel is closed.
      var txt = GameObject.Find ("InputFieldSaveName").GetComponent<InputField> ().text;
      if (string.IsNullOrEmpty (txt))
        return;
      
      // The typed name is joined as given under the user's desktop folder.
      var path = Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.Desktop), txt);
      
      var saved = AudioRecorder.SaveTrainSound (mAudioSource.clip, path);

      GameObject.Find ("PanelSauvegarde").GetComponent<SaveScreen> ().Close ();
      if (saved) {
        PanelAvertissement.Instance.Show ("Son sauvegardé !");
      }
      else {
        PanelAvertissement.Instance.Show ("Erreur lors de la sauvegarde du son.");
      }
    }

    public void SaveVibrations ()
    {
      // Unlike SaveSound, the panel closes before validation, so an empty name or a null
      // currentOnde closes it with no message.
      GameObject.Find ("PanelSauvegarde").GetComponent<SaveScreen> ().Close ();

      var txt = GameObject.Find ("InputFieldSaveName").GetComponent<InputField> ().text;
      if (string.IsNullOrEmpty (txt) || currentOnde == null)
        return;

      var path = Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.Desktop), txt);   

      // Any exception from creating the folder or copying a file marks failure; files copied
      // before it stay where they are.
      bool saved = true;
      try
      {
        if (!Directory.Exists (path))
          Directory.CreateDirectory (path);

        foreach (var fichier in currentOnde.fichiersVibrations)
        {
          // Each entry is a base name read as a .wav from StreamingAssets and overwrites any file
          // of the same name at the destination.
          var pathSrc = Path.Combine (Application.streamingAssetsPath, fichier + ".wav");
          var pathDest = Path.Combine (path, fichier + ".wav");
          File.Copy(pathSrc, pathDest, true);
        }
      }
      catch(System.Exception e)
      {
        Debug.LogError (e.ToString ());
        saved = false;
      }

      if (saved) {
        PanelAvertissement.Instance.Show ("Vibrations sauvegardées !");
      }
      else {
        PanelAvertissement.Instance.Show ("Erreur lors de la sauvegarde des vibrations.");
      }
    }
    
    /// <summary>
    /// Clears the counter and its label, then works out the light again from the current
    /// consequences.
    /// </summary>
    public void ResetPassageCount ()
    {
      passageCount = 0;
      if (nbPassagesText != null) {
        nbPassagesText.text = "Nombre de passages du train : " + passageCount;
      }
      var con = ShouldIStayOrShouldIGo ();
      // As in SendTrain, only a rail problem turns the light red.
      if (con != null && con.location == ConsequenceLocation.Rail) {
        Feux.Instance.canGo = false;
      } else {
        Feux.Instance.canGo = true;
      }
    }

    
    /// <summary>
    /// Returns the first Rail consequence that needs activation, else the first Maison one, else
    /// null; the two loops give Rail priority whatever the list order.
    /// </summary>
    private Consequence ShouldIStayOrShouldIGo ()
    {
      foreach (var c in listConsequences) {
        if (c.NeedsActivation () && c.location == ConsequenceLocation.Rail)
          return c;
      }
      
      foreach (var c in listConsequences) {
        if (c.NeedsActivation () && c.location == ConsequenceLocation.Maison)
          return c;
      }
      
      return null;
    }
    
    /// <summary>
    /// Any string other than "Maison" selects Rail. Consequences at the other location that need
    /// activation are left as they are, and those that don't need it are closed.
    /// </summary>
    public void UpdateConsequences (string location)
    {
      var neededLocation = location == "Maison" ? ConsequenceLocation.Maison : ConsequenceLocation.Rail;
      foreach (var c in listConsequences) {
        if (c.NeedsActivation () && c.location == neededLocation) {
          c.Open ();   
        } else if (! c.NeedsActivation ()) {
          c.Close ();
        }
      }
    }

    /// <summary>
    /// Notifies subscribers and resets the passes; the last line then forces the light green, even
    /// when ResetPassageCount has just set it red for a rail problem.
    /// </summary>
    public void LaunchParamEvent ()
    {
      if (OnParamsChanged != null) {
        OnParamsChanged ();
      }
      ResetPassageCount ();
      Feux.Instance.canGo = true;
    }
  }
}
