/*
 * Sound on/off button. Initialize shows the marker for the current SoundControl state and hooks
 * the Button click. Each click flips the state through SoundControl.Toggle and shows the marker
 * for the returned state.
 */
using FlappyColors.Runtime.Utilities.SoundUtilities;
using HyperCasual.Core.Enums;
using HyperCasual.Core.Extensions.EntityExtensions;
using HyperCasual.Core.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace FlappyColors.Runtime.Components
{
	namespace MenuComponents
	{
		public class SoundToggle : MonoBehaviour, IInitializable
		{
			public GameObject Enabled;
			public GameObject Disabled;

			public void Initialize ()
			{
				UpdateGraphics(SoundControl.State);

				var button = GetComponent<Button>();
				// A listener is added on every call, so one Initialize per toggle keeps one flip
				// per click.
				button.onClick.AddListener(HandleClick);
			}

			void HandleClick ()
			{
				var state = SoundControl.Toggle();
				UpdateGraphics(state);
			}

			void UpdateGraphics (SwitchState state)
			{
				Enabled.Activate(state == SwitchState.On);
				Disabled.Activate(state == SwitchState.Off);
			}
		}
	}
}
