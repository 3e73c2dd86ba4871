/*
 * Holds the pause text root and its FlapTap touch area, and exposes the scene's copy through
 * Instance, set in Awake.
 */
using UnityEngine;

namespace FlappyColors.Runtime.Components.UIComponents
{
	public class PauseDisplay : MonoBehaviour
	{
		public static PauseDisplay Instance { get; private set; }
		public static bool Exists => Instance != null;

		public GameObject TextRoot;
		public FlapTap TouchArea;

		public void Awake ()
		{
			Instance = this;
		}
	}
}
