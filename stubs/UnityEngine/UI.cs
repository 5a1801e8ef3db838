// Stand-in for Unity's UI and event system (Unity is not on this machine): values that the scripts set
// and read, buttons and toggles that the start program presses, and for layout only the screen rect that
// the start program gives an Image, which is what a UI raycast hits.
using System;
using System.Collections.Generic;
using System.Linq;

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
		public Rect rect;
	}

	public class Button : Component
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class ToggleGroup : Component
	{
		/// <summary>Turns the other toggles under this group off; the one given is left as it is.</summary>
		public void NotifyToggleOn(Toggle toggle) { Array.ForEach(gameObject.GetComponentsInChildren<Toggle>(), t => t.isOn = t.isOn && t == toggle); }
	}

	/// <summary>Turning one on tells its group, which turns the others off.</summary>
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
					group.NotifyToggleOn(this);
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
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.AddRange(PlayerLoop.objects.Where(o => o.activeInHierarchy && o.GetComponent<UI.Image>()?.rect.Contains(eventData.position) == true).Select(o => new RaycastResult()));
		}
	}

	public class PointerEventData
	{
		public Vector2 position, pressPosition;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult { }
}
