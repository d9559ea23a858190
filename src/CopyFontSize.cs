/*
 * Each frame, gives this object's Text the font size that best fit chose for mTextToCopy.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyFontSize : MonoBehaviour 
{
	public Text			mTextToCopy;
	private Text		mMyText;
	
	void Start()
	{
		mMyText = GetComponent< Text >();
	}
	
	void Update()
	{
		if( mTextToCopy != null )
		{
			mMyText.fontSize = mTextToCopy.cachedTextGenerator.fontSizeUsedForBestFit;
		}
	}
}
