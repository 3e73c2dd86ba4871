using UnityEngine;
using UnityEngine.EventSystems;
using Event = HyperCasual.Core.Data.Event;

namespace HyperCasual.Core.Components.UIComponents
{
	/// <summary>
	/// An area that takes touches; sends Pressed on each one.
	/// </summary>
	public class TouchArea : MonoBehaviour, IPointerDownHandler
	{
		public Event Pressed { get; private set; }

		public void OnPointerDown (PointerEventData data)
		{
			Pressed.Send();
		}

		void Awake ()
		{
			Pressed = new Event(this);
		}
	}
}
