// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, UIBehaviour, EventTrigger, pointer event
// data and the drag handler). No pointer is ever over the UI; events reach handlers only when called.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Start() { }
		protected virtual void OnCanvasGroupChanged() { }
		protected virtual void OnCanvasHierarchyChanged() { }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; private set; }

		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) { current = null; } }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 delta { get; set; }
	}

	public interface IDragHandler { void OnDrag(PointerEventData eventData); }

	public enum EventTriggerType { PointerClick = 4 }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers { get; } = new List<Entry>();
	}
}
