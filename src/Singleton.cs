using UnityEngine;

/// <summary>
/// Instance is the live T of the scene, or null where there is none; it is found again once the
/// old one is destroyed, so subclasses need no Awake of their own for it.
/// </summary>
public class Singleton< T > : MonoBehaviour where T : MonoBehaviour
{
	private static T	mInstance;
	
	public static T Instance
	{
		get
		{
			if( mInstance == null )		mInstance = FindObjectOfType< T >();
			return mInstance;
		}
	}
}
