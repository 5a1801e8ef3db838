// Stand-in for Unity's UI and event system (Unity is not on this machine): values that the scripts set
// and read, buttons and toggles that the start program presses, and no layout, so a UI raycast finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		Action listeners;
		public void AddListener(Action call) { listeners += call; }
		public void Invoke() { listeners?.Invoke(); }
	}

	public class UnityEvent<T>
	{
		Action<T> listeners;
		public void AddListener(Action<T> call) { listeners += call; }
		public void Invoke(T value) { listeners?.Invoke(value); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Component
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class ToggleGroup : Component
	{
		public void NotifyToggleOn(Toggle toggle) { toggle.isOn = true; }
	}

	/// <summary>Turning one on turns the other toggles under its group off.</summary>
	public class Toggle : Component
	{
		public ToggleGroup group;
		public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
		bool on;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
				{
					return;
				}
				on = value;
				if (on && group != null)
				{
					Array.ForEach(group.gameObject.GetComponentsInChildren<Toggle>(), t => t.isOn = t == this);
				}
				onValueChanged.Invoke(on);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		void Awake() { current = this; }
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
	}

	public class PointerEventData
	{
		public Vector2 position, pressPosition;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult { }
}
