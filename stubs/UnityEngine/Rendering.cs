// Stand-in for the Unity engine: Canvas, CanvasGroup, Camera, Renderer, MeshFilter and RectTransformUtility.
// Nothing is rendered: components hold their settings, and screen and canvas points map one to one around the
// object's position, as on a screen-space overlay canvas of the screen's size.
namespace UnityEngine
{
	public class Camera : Behaviour { }

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class Renderer : Component
	{
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } }
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 p = rect.position;
			localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
			return true;
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return new Vector2(worldPoint.x, worldPoint.y);
		}
	}
}
