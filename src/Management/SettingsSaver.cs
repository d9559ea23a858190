using UnityEngine;

namespace Management
{
	/// <summary>
	/// Survives the level reload, hands the card count to the reloaded level's GameManager and goes.
	/// </summary>
	public class SettingsSaver : MonoBehaviour
	{
		public int			miCardsCount;
		public string		mstrLoadedGame;
		
		// Public so GameManager can set the saver up before it fills in the values.
		public void Awake()
		{
			DontDestroyOnLoad( gameObject );
		}
		
		void OnLevelWasLoaded( int iLevel )
		{
			if( Application.loadedLevelName != mstrLoadedGame )		return;
			
			GameManager.Instance.miCardsCount = miCardsCount;
			Destroy( gameObject );
		}
	}
}
