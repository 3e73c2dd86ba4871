/*
 * Writes the last score and the highscore from ScoreManager into two text fields, once when the
 * object wakes.
 */
using FlappyColors.Runtime.Utilities.DataUtilities;
using UnityEngine;
using UnityEngine.UI;

namespace FlappyColors.Runtime.Components
{
	namespace MenuComponents
	{
		public class MenuScoreDisplay : MonoBehaviour
		{
			public Text LastScore;
			public Text Highscore;

			public void Awake ()
			{
				LastScore.text = ScoreManager.GetLastScore().ToString();
				Highscore.text = ScoreManager.GetHighscore().ToString();
			}			
		}
	}
}
