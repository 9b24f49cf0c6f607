// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, UIBehaviour, EventTrigger, pointer event
// data and handler interfaces). No pointer is ever over the UI; events reach handlers only when called.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnCanvasGroupChanged() { }
		protected virtual void OnCanvasHierarchyChanged() { }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { if (current == this) { current = null; } }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}

	public abstract class AbstractEventData { }

	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 delta { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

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

		List<Entry> m_Delegates;
		public List<Entry> triggers
		{
			get { if (m_Delegates == null) { m_Delegates = new List<Entry>(); } return m_Delegates; }
			set { m_Delegates = value; }
		}
	}
}
