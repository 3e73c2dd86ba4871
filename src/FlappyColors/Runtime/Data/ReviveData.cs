/*
 * Editor-created asset holding the tuning numbers for revives, with defaults set on its public
 * fields.
 */
using UnityEngine;

namespace FlappyColors.Runtime.Data
{
	[CreateAssetMenu(fileName = "ReviveData", menuName = "[Jetpack VS. Colors]/ReviveData", order = 1)]
	public class ReviveData : ScriptableObject 
	{
		public float minLevelRatio = 0.3f;
		public int minEndlessPoints = 20;
		public int countdownTime = 10;
		public int timeToShowSkip = 2;

		public int revivesPerRun = 1;
	}
}
