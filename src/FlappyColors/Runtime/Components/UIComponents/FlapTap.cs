/*
 * Tap input that raises Touched on each pointer-down. Awake creates that event and registers the
 * component as the static Instance.
 */
using HyperCasual.Core.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Event = HyperCasual.Core.Data.Event;

namespace FlappyColors.Runtime.Components.UIComponents
{
	public class FlapTap : MonoBehaviour, IPointerDownHandler
	{
		public static FlapTap Instance { get; private set; }
		public static bool Exists => Instance != null;

		public Event Touched;

		public void OnPointerDown (PointerEventData data)
		{
			Touched.Send();
		}

		void Awake ()
		{
			Touched = new Event(this);
			Instance = this;
		}
	}
}
