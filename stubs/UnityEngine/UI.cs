// Stand-in for the Unity engine: UnityEngine.UI. Components hold their values and fire their events; nothing
// is drawn and no mesh is built.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		public void Clear() { }
	}

	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }

		protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		string shown = string.Empty;

		public string text { get { return shown; } set { shown = value ?? string.Empty; } }
		// An estimate for the default 14-point font: half the font size per character.
		public float preferredWidth { get { return shown.Length * 14 * 0.5f; } }
	}

	public class Outline : UIBehaviour { }

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		float max = 1f, current;

		// The value stays within 0 (the default minValue) and maxValue.
		public float maxValue { get { return max; } set { max = value; current = Mathf.Clamp(current, 0f, value); } }
		public float value { get { return current; } set { current = Mathf.Clamp(value, 0f, max); } }
	}

	public class InputField : Selectable
	{
		string typed = string.Empty;

		public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();
		// A new text raises onValueChanged, as typing does.
		public string text
		{
			get { return typed; }
			set {
				if (typed == (value ?? string.Empty)) { return; }
				typed = value ?? string.Empty;
				onValueChanged.Invoke(typed);
			}
		}
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public OptionData(string text) { this.text = text; }
			public string text { get; set; }
		}

		public List<OptionData> options { get; } = new List<OptionData>();
		public int value { get; set; }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		public Vector2 velocity { get; set; }
	}

	public class CanvasScaler : UIBehaviour
	{
		// The game's canvases are laid out for a 1080x1920 portrait screen.
		public Vector2 referenceResolution { get; set; } = new Vector2(1080, 1920);
	}
}
