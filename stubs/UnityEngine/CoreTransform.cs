// Stand-in for the Unity engine: Transform and RectTransform. Parent, children and sibling order are kept;
// positions, rotations and scales are stored as given (world position = parent's world position + local position).
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent { get { return parentT; } }
		internal Transform root { get { Transform t = this; while (t.parentT != null) { t = t.parentT; } return t; } }
		public int childCount { get { return children.Count; } }
		internal Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			// Unlike Unity, the parent's rotation and scale are not applied to localPosition here,
			// so a scaled or rotated parent still offsets its child by the bare local position.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		internal Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) { return; }
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position;
			Player.Detach(this);
			parentT = p;
			if (p != null) { p.children.Add(this); } else { Player.MakeRoot(gameObject); }
			if (worldPositionStays) { position = world; }
			Player.ActiveChanged(gameObject, was);
		}

		public void SetSiblingIndex(int index)
		{
			if (parentT == null) { return; }
			parentT.children.Remove(this);
			parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
	}

	public partial class RectTransform : Transform
	{
		internal Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		/// <summary>Stored as set; the game only sets both to zero, on the web view and the share preview.</summary>
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		/// <summary>
		/// Unlike Unity, whose rect size also depends on the anchors and the parent's size, this
		/// rect comes from sizeDelta and pivot alone.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
		public void GetWorldCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = new Vector3(r.x, r.y); corners[1] = new Vector3(r.x, r.y + r.height);
			corners[2] = new Vector3(r.x + r.width, r.y + r.height); corners[3] = new Vector3(r.x + r.width, r.y);
			// Rotation plays no part in these corners, unlike Unity's GetWorldCorners.
			for (int i = 0; i < 4; i++) { corners[i] = position + Vector3.Scale(corners[i], lossyScale); }
		}
	}
}
