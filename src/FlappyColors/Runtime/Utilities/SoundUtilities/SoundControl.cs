using HyperCasual.Core.Enums;
using UnityEngine;

namespace FlappyColors.Runtime.Utilities.SoundUtilities
{
	public static class SoundControl
	{
		public const string StateKey = "sound_state";

		/// <summary>
		/// Stored; On until first toggled.
		/// </summary>
		public static SwitchState State => (SwitchState) PlayerPrefs.GetInt(StateKey, (int) SwitchState.On);

		public static SwitchState Toggle ()
		{
			var state = State == SwitchState.On ? SwitchState.Off : SwitchState.On;
			PlayerPrefs.SetInt(StateKey, (int) state);
			Apply();

			return state;
		}

		/// <summary>
		/// Mutes or unmutes the listener to match the stored state.
		/// </summary>
		public static void Apply ()
		{
			AudioListener.volume = State == SwitchState.On ? 1f : 0f;
		}
	}
}
