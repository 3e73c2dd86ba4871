/*
 * Continue button for a level: presses are ignored until Initialize switches State from Paused to
 * Running. After that, a press hides DisableTargets, disables the component and resumes
 * LevelDriver. ResetView re-enables the component and shows the targets again.
 */
using System.Collections.Generic;
using HyperCasual.Core.Enums;
using FlappyColors.Runtime.Components.DriverComponents;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FlappyColors.Runtime.Components.UIComponents
{
	public class ContinueLevel : MonoBehaviour, IPointerDownHandler
	{
		public ServiceState State;

		public List<GameObject> DisableTargets;

		public void Awake ()
		{
			State = ServiceState.Paused;
		} 

		public void Initialize ()
		{
			State = ServiceState.Running;
		}

		public void OnPointerDown (PointerEventData data)
		{
			if(State != ServiceState.Running)
			{
				return;
			}

			ToggleTargets(false);

			enabled = false;

			LevelDriver.Instance.Resume();
		}

		public void ResetView ()
		{
			enabled = true;
			ToggleTargets(true);
		}

		public void ToggleTargets (bool toggle)
		{
			foreach (var target in DisableTargets)
			{
				target.SetActive(toggle);
			}
		}
	}
}
