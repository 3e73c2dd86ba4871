/*
 * Shows 0 on wake and, from Start on, rewrites the text with each value that ScoreHolder's
 * ScoreUpdated event reports.
 */
using HyperCasual.Core.Data;
using UnityEngine;
using UnityEngine.UI;

namespace FlappyColors.Runtime.Components.UIComponents
{
	public class EndlessScoreDisplay : MonoBehaviour
	{
		public Text Display;

		public void Awake ()
		{
			Display.text = "0";
		}

		public void Start()
		{
			ScoreHolder.Instance.ScoreUpdated.Call(UpdateScore);
		}

		void UpdateScore (object sender, ValueArgs<int> args)
		{
			var score = args.Value;
			Display.text = string.Format("{0}", score);
		}
	}
}
