// Stand-in for Mobcast Coffee UI's ScrollSnap: snaps its scroll view's content to one child (a page). Setting
// snapIndex centres that child at once; when nothing centres a child (before the first snap, or after the content
// was moved), the next LateUpdate snaps to the nearest one, which snapIndex reports until then. Each snap raises
// onSnap, the event the screens' OnSnap handlers listen to; its arrows snap to the next or previous page. No pointer
// drags here.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Mobcast.Coffee.UI
{
	[RequireComponent(typeof(ScrollRect))]
	public class ScrollSnap : MonoBehaviour
	{
		[Serializable]
		public class SnapEvent : UnityEvent<ScrollSnap> { }

		public ScrollRect scrollRect;
		public SnapEvent onSnap = new SnapEvent();

		int index = -1;

		/// <summary>The centred child; before the first snap the nearest page, and -1 when there is none.</summary>
		public int snapIndex
		{
			get { return index < 0 && scrollRect != null && content != null && content.childCount > 0 ? Nearest() : index; }
			set { Snap(content.childCount == 0 ? -1 : Mathf.Clamp(value, 0, content.childCount - 1)); }
		}

		public GameObject snapObject { get { return 0 <= index ? content.GetChild(index).gameObject : null; } }
		public bool isNeedSnap { get { return index < 0 || content.localPosition.x != -content.GetChild(index).localPosition.x; } }
		public bool isDragging { get { return false; } }
		public bool canNextSnap { get { return 0 <= index && index < content.childCount - 1; } }
		public bool canPrevSnap { get { return 0 < index; } }

		Transform content { get { return scrollRect.content; } }

		/// <summary>The arrows' handlers: a snap to the next or the previous page.</summary>
		public void SnapNext() { snapIndex = snapIndex + 1; }
		public void SnapPrev() { snapIndex = snapIndex - 1; }

		void Awake()
		{
			if (scrollRect == null) {
				scrollRect = GetComponent<ScrollRect>();
			}
			// The scroll view's content object, as in Unity's scroll view.
			if (scrollRect.content == null) {
				var go = new GameObject("Content");
				go.transform.SetParent(transform, false);
				scrollRect.content = (RectTransform)go.transform;
			}
		}

		void LateUpdate()
		{
			if (content.childCount == 0 || !isNeedSnap) {
				return;
			}
			Snap(Nearest());
		}

		int Nearest()
		{
			int nearest = 0;
			for (int i = 1; i < content.childCount; i++) {
				if (Mathf.Abs(content.GetChild(i).localPosition.x + content.localPosition.x) < Mathf.Abs(content.GetChild(nearest).localPosition.x + content.localPosition.x)) {
					nearest = i;
				}
			}
			return nearest;
		}

		void Snap(int i)
		{
			if (i < 0) {
				return;
			}
			index = i;
			Vector3 p = content.localPosition;
			content.localPosition = new Vector3(-content.GetChild(i).localPosition.x, p.y, p.z);
			onSnap.Invoke(this);
		}
	}
}
