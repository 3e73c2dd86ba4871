/*
 * Button that loads the LevelSelection scene. Like the endless-mode button, it disables itself on
 * wake, registers its click handler, and is enabled again through Initialize.
 */
using System;
using HyperCasual.Core.Components.UIComponents;
using HyperCasual.Core.Interfaces;
using UnityEngine.SceneManagement;

namespace FlappyColors.Runtime.Components
{
	namespace MenuComponents
	{
		public class LoadLevelSelection : Clickable, IInitializable
		{
			public void Initialize ()
			{
				enabled = true;
			}

			protected override void OnWakingUp ()
			{
				enabled = false;
				Clicked.CallOnce(HandleClick);
			}

			void HandleClick (object sender, EventArgs data)
			{
				SceneManager.LoadScene("LevelSelection");
			}
		}
	}
}
