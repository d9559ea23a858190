/*
 * Describes one vibration wave keyed by measurement point, ground type and height, with its sprite
 * and the base names of files to copy, and finds the first list entry that matches all three keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

namespace SonVibration
{
  [Serializable]
  public class OndeVibration
  {
    public string mstrName;
    public MesureDeVibration mPriseDeSon;
    public float hauteur;

    public string[] fichiersVibrations = new string[0];

    public enum Granulometrie
    {
      Calcaire,
      Sable,
      Granit
    }

    public Granulometrie granulo;
    public Sprite msOndeSprite;

    public static OndeVibration GetOndeFor (List<OndeVibration> list, MesureDeVibration mesure, Granulometrie g, float h)
    {      
      foreach (var onde in list) {
        // Height uses exact float equality, so h must equal the stored value (2 matches 2, but
        // 1.99 does not); no match returns null.
        if (onde.mPriseDeSon == mesure && onde.granulo == g && onde.hauteur == h)
          return onde;
      }
      return null;
    }
  }
}
