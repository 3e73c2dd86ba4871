using UnityEngine;
using UnityEngine.EventSystems;
using Event = HyperCasual.Core.Data.Event;

namespace HyperCasual.Core.Components.UIComponents
{
	/// <summary>
	/// Sends Clicked when tapped; taps reach it only while it is enabled.
	/// </summary>
	public abstract class Clickable : MonoBehaviour, IPointerClickHandler
	{
		public Event Clicked { get; private set; }

		protected abstract void OnWakingUp ();

		public void OnPointerClick (PointerEventData data)
		{
			Clicked.Send();
		}

		void Awake ()
		{
			Clicked = new Event(this);
			OnWakingUp();
		}
	}
}
