/*
 * Shows a coming-soon message over a touch blocker, and hides both after a press on the blocker.
 * The static Show and Hide reach the scene's copy through Instance, which Awake sets. Show
 * therefore throws until some instance has woken.
 */
using System;
using HyperCasual.Core.Components.UIComponents;
using HyperCasual.Core.Extensions.ComponentExtensions;
using UnityEngine;

namespace FlappyColors.Runtime.Components
{
	namespace MenuComponents
	{
		public class ComingSoonDisplay : MonoBehaviour
		{
			public GameObject TextDisplay;
			public TouchArea TouchBlock;

			public static ComingSoonDisplay Instance { get; private set; }
			public static bool Exists => Instance != null;

			public static void Show ()
			{
				if(!Exists)
				{
					throw new NullReferenceException();
				} 

				Instance.TextDisplay.SetActive(true);
				Instance.TouchBlock.SetActive(true);
				Instance.TouchBlock.Pressed.CallOnce(Hide);
			}

			static void Hide (object sender, EventArgs args)
			{
				Instance.TextDisplay.SetActive(false);
				Instance.TouchBlock.SetActive(false);
			}

			public void Awake ()
			{
				Instance = this;
			}
		}
	}
}
