/*
 * Start button for endless mode, with the same Paused-until-Initialize gate as StartLevel. Once
 * Running, a press disables it, hides DisableTargets and calls Resume on GM.Instance; ResetView
 * restores both.
 */
using System.Collections.Generic;
using HyperCasual.Core.Enums;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FlappyColors.Runtime.Components.UIComponents
{
	public class StartEndless : MonoBehaviour, IPointerDownHandler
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

			enabled = false;

			ToggleTargets(false);

			GM.Instance.Resume();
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
