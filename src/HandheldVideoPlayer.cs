/*
 * Singleton holding a video URL and a background color, black by default.
 */
using UnityEngine;

public class HandheldVideoPlayer : Singleton< HandheldVideoPlayer > 
{	
	public string			mstrVideoURL;
	public Color			mBgColor = Color.black;
	
	public void OpenHandheldVideo()
	{
	}
}
