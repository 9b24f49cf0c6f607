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
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }

		protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		string m_Text = string.Empty;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		// An estimate for the default 14-point font: half the font size per character.
		public virtual float preferredWidth { get { return m_Text.Length * 14 * 0.5f; } }
	}

	public abstract class BaseMeshEffect : UIBehaviour { }
	public class Shadow : BaseMeshEffect { }
	public class Outline : Shadow { }

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick;

		// Made on first use, so a clone of a prefab never shares the prefab's listeners.
		public ButtonClickedEvent onClick { get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); } set { m_OnClick = value; } }
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		float m_MinValue, m_MaxValue = 1f, m_Value;
		SliderEvent m_OnValueChanged;

		public SliderEvent onValueChanged { get { return m_OnValueChanged ?? (m_OnValueChanged = new SliderEvent()); } set { m_OnValueChanged = value; } }
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		public virtual float value { get { return m_Value; } set { Set(value); } }

		void Set(float input)
		{
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_Value == v) { return; }
			m_Value = v;
			onValueChanged.Invoke(v);
		}
	}

	public class InputField : Selectable
	{
		string m_Text = string.Empty;

		public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public string text { get; set; }
		}

		[SerializeField]
		List<OptionData> m_Options = new List<OptionData>();

		public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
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
