// Stand-in for Mobcast Coffee UI's CompositeToggle: a toggle of several states, one child object per state.
// indexValue shows the child of that index and hides the others; booleanValue is index 1 (true) or 0 (false).
// A change raises onValueChanged with the new index.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Mobcast.Coffee.UI
{
	public class CompositeToggle : MonoBehaviour
	{
		[Serializable]
		public class ValueChangedEvent : UnityEvent<int> { }

		public ValueChangedEvent onValueChanged = new ValueChangedEvent();

		int index;

		public int indexValue
		{
			get { return index; }
			set
			{
				if (index == value) {
					return;
				}
				index = value;
				Apply();
				onValueChanged.Invoke(index);
			}
		}

		public bool booleanValue
		{
			get { return index != 0; }
			set { indexValue = value ? 1 : 0; }
		}

		void Awake()
		{
			Apply();
		}

		void Apply()
		{
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild(i).gameObject.SetActive(i == index);
			}
		}
	}
}
