/*
 * Button that loads the Endless scene. On wake it hooks its click handler and disables itself, and
 * it stays disabled until Initialize is called, as MainMenuDriver does a frame after Start.
 */
using System;
using HyperCasual.Core.Components.UIComponents;
using HyperCasual.Core.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FlappyColors.Runtime.Components
{
	namespace MenuComponents
	{
		public class LoadEndlessMode : Clickable, IInitializable
		{
			protected override void OnWakingUp ()
			{
				Clicked.CallOnce(HandleClick);

				enabled = false;
			}

			void HandleClick (object sender, EventArgs data)
			{
				Debug.Log("Loading::Endless Mode");
				SceneManager.LoadScene("Endless");
			}

			public void Initialize ()
			{
				enabled = true;
			}	
		}
	}
}
