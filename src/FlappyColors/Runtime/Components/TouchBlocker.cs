/*
 * Scene-wide touch blocker reached through a static Instance set in Awake. Static Activate and
 * Deactivate switch its game object on or off, then raise the matching event. Both throw with a
 * message if no instance has woken.
 */
using System;
using UnityEngine;
using HyperCasual.Core.Data;
using HyperCasual.Core.Extensions.ComponentExtensions;
using Event = HyperCasual.Core.Data.Event;

namespace FlappyColors.Runtime.Components
{
	namespace MenuComponents
	{
		public class TouchBlocker : MonoBehaviour
		{
			public static TouchBlocker Instance { get; private set; }
			public static bool Exists => Instance != null;

			public bool ActivateOnAwake = false;

			public Event Activated;
			public Event Deactivated;

			public static void Deactivate()
			{
				Validate();

				Instance.SetActive(false);
				Instance.Deactivated.Send();
			}

			public static void Activate()
			{
				Validate();

				Instance.SetActive(true);
				Instance.Activated.Send();
			}

			public void Awake ()
			{
				// The events are created before Instance is set and before the optional Activate,
				// so an activate-on-awake call already has an event to send.
				Activated = new Event(this);
				Deactivated = new Event(this);

				Instance = this;

				if(ActivateOnAwake)
				{
					Activate();
				}
			}

			static void Validate ()
			{
				if(!Exists)
				{
					throw new NullReferenceException("touch blocker does not exist in scene!");
				}
			}
		}
	}
}
