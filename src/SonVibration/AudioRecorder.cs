/*
 * Writes an AudioClip's samples as a 16-bit PCM WAV file. It creates the folder first and logs any
 * failure instead of throwing.
 */
using System.IO;
using UnityEngine;

namespace SonVibration
{
  public static class AudioRecorder
  {
    /// <summary>
    /// Writes the clip as a 16-bit PCM WAV file at path, ".wav" added, and says whether it worked.
    /// </summary>
    public static bool SaveTrainSound (AudioClip clip, string path)
    {
      try {
        var samples = new float[clip.samples * clip.channels];
        clip.GetData (samples, 0);
        Directory.CreateDirectory (Path.GetDirectoryName (path));
        using (var writer = new BinaryWriter (File.Create (path + ".wav"))) {
          writer.Write ("RIFF".ToCharArray ());
          // The RIFF size counts the 36 header bytes after this field plus two bytes per sample.
          writer.Write (36 + samples.Length * 2);
          writer.Write ("WAVEfmt ".ToCharArray ());
          writer.Write (16);
          writer.Write ((short)1);
          writer.Write ((short)clip.channels);
          writer.Write (clip.frequency);
          writer.Write (clip.frequency * clip.channels * 2);
          writer.Write ((short)(clip.channels * 2));
          writer.Write ((short)16);
          writer.Write ("data".ToCharArray ());
          writer.Write (samples.Length * 2);
          foreach (var s in samples) {
            // Each sample is clamped to [-1, 1] and scaled to a 16-bit integer, so 0.5 becomes
            // 16383.
            writer.Write ((short)(System.Math.Clamp (s, -1f, 1f) * short.MaxValue));
          }
        }
        return true;
      }
      catch (System.Exception e) {
        Debug.LogError (e.ToString ());
        return false;
      }
    }
  }
}
