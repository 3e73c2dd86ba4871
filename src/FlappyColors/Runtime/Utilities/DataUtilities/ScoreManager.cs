/*
 * Stores the last score and the highscore in PlayerPrefs. SaveScore always records the last score.
 * Only a strictly higher score replaces the highscore and sends LevelUp, so an equal one returns
 * early.
 */
using FlappyColors.Logging;
using UnityEngine;

namespace FlappyColors.Runtime.Utilities.DataUtilities
{
	public static class ScoreManager
	{
		public const string LastScoreKey = "last_score";
		public const string HighscoreKey = "highscore";

		public static int GetLastScore ()
		{
			return PlayerPrefs.GetInt(LastScoreKey);
		}

		public static int GetHighscore ()
		{
			return PlayerPrefs.GetInt(HighscoreKey);
		}

		public static void SaveScore (int score)
		{
			PlayerPrefs.SetInt(LastScoreKey, score);

			if(score <= GetHighscore())
			{
				return;
			}

			// Stored before the event is sent, as LevelUp reads the highscore.
			PlayerPrefs.SetInt(HighscoreKey, score);
			SendDeltaEvent.LevelUp();
		}
	}
}
