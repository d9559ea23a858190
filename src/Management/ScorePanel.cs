/*
 * Writes the score, the first-try count and the time into the panel's three texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Management
{
	public class ScorePanel : Singleton< ScorePanel >
	{
		public Text		mScoreText;
		public Text		mBestScoreText;
		public Text		mTimeText;
		
		public void SetScores( int score, int bestScore, float time )
		{
			mScoreText.text = "Score : " + score.ToString();
			mBestScoreText.text = "Du premier coup : " + bestScore.ToString();
			// The time is floored, so 59.9 shows as "59 s".
			mTimeText.text = "Temps : " + Mathf.FloorToInt( time ).ToString() + " s";
		}
	}
}
