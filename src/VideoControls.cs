/*
 * Plays and pauses the MovieTexture shown in this object's RawImage, together with its audio on
 * the AudioSource, and keeps the play and pause icons in step. Initialize stores the movie that
 * TogglePlayPause and Stop then use. The overload that takes a movie first puts it into the
 * RawImage and then runs the plain Initialize.
 */
using UnityEngine.UI;
using UnityEngine;

public class VideoControls : MonoBehaviour
{
	MovieTexture mThisMovie;
	RawImage mThisRawImage;
	AudioSource mThisAudio;
	
	public GameObject mPlayIcon;
	public GameObject mPauseIcon;
	public Slider mVolumeSlider;
	
	void Awake ()
	{
		mThisAudio = GetComponent<AudioSource>();
	}
	
	void Update ()
	{
	
	}
	
	public void Initialize ()
	{
		// Stops the previously stored movie and its audio before the new one is picked up, so
		// switching movies does not leave the old ones running.
		if(mThisMovie != null)
		{
			mThisAudio.Stop();
			mThisMovie.Stop ();
		}
		
		mThisRawImage = GetComponent <RawImage>();
		mThisMovie = mThisRawImage.texture as MovieTexture;
		mThisAudio.clip = mThisMovie.audioClip;
	}
	
	public void Initialize (MovieTexture newMovie)
	{
		mThisRawImage = GetComponent <RawImage>();
		mThisRawImage.texture = newMovie;
		Initialize ();
	}
	
	public void TogglePlayPause ()
	{
		// Does nothing until the movie is ready, so the icons only change when playback really
		// changes.
		if (mThisMovie.isReadyToPlay)
		{
			if (mThisMovie.isPlaying)
			{
				mThisMovie.Pause ();
				mThisAudio.Pause();
				mPlayIcon.SetActive(true);
				mPauseIcon.SetActive(false);
			}
			else
			{
				mThisMovie.Play ();
				mThisAudio.Play();
				mPlayIcon.SetActive(false);
				mPauseIcon.SetActive(true);
			}
		}
	}
	
	public void Stop ()
	{
		if(mThisMovie != null && mThisMovie.isReadyToPlay)
		{
			mThisMovie.Stop ();
			mThisAudio.Stop();
			mPlayIcon.SetActive(true);
			mPauseIcon.SetActive(false);
		}
	}
	
	public void UpdateVolume ()
	{
		mThisAudio.volume = mVolumeSlider.value;
	}
}
