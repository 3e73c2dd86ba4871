/*
 * Fills the {0} placeholder of the editor-set text with the last level played, once on wake.
 */
using FlappyColors.Runtime.Utilities.DataUtilities;
using UnityEngine;
using UnityEngine.UI;

namespace FlappyColors.Runtime.Components
{
	namespace MenuComponents
	{
		public class LevelCompletedDisplay : MonoBehaviour
		{
			public Text Display;
			
			public void Awake ()
			{
				Display.text = string.Format(Display.text, LevelManager.GetLastLevelPlayed());
			}
		}
	}
}
