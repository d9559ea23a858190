/*
 * Holds a serializable record tying a sound capture position and a protection type to its clip,
 * sprites and two decibel maxima, plus a lookup that returns the first matching record from a
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

namespace SonVibration
{
  [Serializable]
  public class OndeSon
  {
    public string mstrName;
    public MoyenProtection mProtection;
    public PriseDeSon mPriseDeSon;
    public Sprite msOndeSprite;
    public AudioClip mAudioClip;
    public Sprite mAudacitySprite;
    public float maxDBPratique;
    public float maxDBTheorie;


    public static OndeSon GetOndeFor (List<OndeSon> list, MoyenProtection mProtec, PriseDeSon priseSon)
    {      
      // Only the DevantLaMaison position tells protections apart; for any other position the first
      // entry with that position wins whatever its protection. No match returns null.
      if (priseSon != PriseDeSon.DevantLaMaison) {
        foreach (var onde in list) {
          if (onde.mPriseDeSon == priseSon)
            return onde;
        }
      } 
      else {
        foreach (var onde in list) {
          if (onde.mPriseDeSon == priseSon && onde.mProtection == mProtec)
            return onde;
        }
      }
      return null;
    }
  }
}
