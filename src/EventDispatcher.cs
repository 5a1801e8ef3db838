using System;
using System.Collections.Generic;

/// <summary>
/// Pairs senders and listeners by event name, with no value or with one typed value. A trigger calls
/// the listeners that were there when it began, so one removed meanwhile does not break it.
/// </summary>
public static class EventDispatcher
{
	static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public static void AddEventListener(string eventName, Action handler)
	{
		Add(eventName, handler);
	}

	public static void AddEventListener<T>(string eventName, Action<T> handler)
	{
		Add(eventName, handler);
	}

	public static void RemoveEventListener(string eventName, Action handler)
	{
		Remove(eventName, handler);
	}

	public static void RemoveEventListener<T>(string eventName, Action<T> handler)
	{
		Remove(eventName, handler);
	}

	public static void TriggerEvent(string eventName)
	{
		Delegate handlers;
		if (listeners.TryGetValue(eventName, out handlers))
		{
			(handlers as Action)?.Invoke();
		}
	}

	public static void TriggerEvent<T>(string eventName, T value)
	{
		Delegate handlers;
		if (listeners.TryGetValue(eventName, out handlers))
		{
			(handlers as Action<T>)?.Invoke(value);
		}
	}

	static void Add(string eventName, Delegate handler)
	{
		Delegate handlers;
		listeners.TryGetValue(eventName, out handlers);
		listeners[eventName] = Delegate.Combine(handlers, handler);
	}

	static void Remove(string eventName, Delegate handler)
	{
		Delegate handlers;
		if (listeners.TryGetValue(eventName, out handlers))
		{
			listeners[eventName] = Delegate.Remove(handlers, handler);
		}
	}
}
