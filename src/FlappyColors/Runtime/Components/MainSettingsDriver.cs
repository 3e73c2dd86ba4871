/*
 * Drives the settings scene: it runs the shared data setup on wake, initializes every SoundToggle
 * one frame after Start, and returns to the MainMenu scene when Escape is pressed.
 */
using System.Collections;
using FlappyColors.Runtime.Components.MenuComponents;
using FlappyColors.Runtime.Utilities.GameUtilities;
using HyperCasual.Core.Extensions.ComponentExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FlappyColors.Runtime.Components
{
	namespace DriverComponents
	{
		public class MainSettingsDriver : MonoBehaviour
		{

			void Start ()
			{
				Debug.Log("Main Settings Driver::Starting");

				StartCoroutine(InitializeMenu());
			}

			IEnumerator InitializeMenu ()
			{
				yield return null;

				this.InitializeAll<SoundToggle>();
			}

			void Awake ()
			{
				InitializeCommonData.Perform();
			}

			void Update ()
			{
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					SceneManager.LoadScene("MainMenu");
				}
			}

		}
	}
}
