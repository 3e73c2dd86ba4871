using System;
using System.Collections.Generic;
using System.Linq;

namespace HyperCasual.Core.Data
{
	/// <summary>
	/// An event owned by its sender. Handlers kept with Call run on every Send; those given to
	/// CallOnce run on the next Send only.
	/// </summary>
	public class Event
	{
		readonly object _sender;
		readonly List<EventHandler> _handlers = new List<EventHandler>();
		readonly List<EventHandler> _once = new List<EventHandler>();

		public Event (object sender)
		{
			_sender = sender;
		}

		public void Call (EventHandler handler)
		{
			_handlers.Add(handler);
		}

		public void CallOnce (EventHandler handler)
		{
			_once.Add(handler);
		}

		public void Send ()
		{
			var once = _once.ToList();
			_once.Clear();

			foreach (var handler in _handlers.ToList().Concat(once))
			{
				handler(_sender, EventArgs.Empty);
			}
		}
	}

	public class Event<T>
	{
		readonly object _sender;
		readonly List<EventHandler<ValueArgs<T>>> _handlers = new List<EventHandler<ValueArgs<T>>>();

		public Event (object sender)
		{
			_sender = sender;
		}

		public void Call (EventHandler<ValueArgs<T>> handler)
		{
			_handlers.Add(handler);
		}

		public void Send (T value)
		{
			foreach (var handler in _handlers.ToList())
			{
				handler(_sender, new ValueArgs<T>(value));
			}
		}
	}

	public class ValueArgs<T> : EventArgs
	{
		public T Value { get; }

		public ValueArgs (T value)
		{
			Value = value;
		}
	}
}
