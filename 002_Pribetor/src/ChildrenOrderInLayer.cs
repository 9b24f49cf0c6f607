/*
 * Pushes one sorting layer name and sorting order onto every Renderer under this object, including
 * inactive ones, both at Awake and when edited in the Inspector.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChildrenOrderInLayer : MonoBehaviour
{
	/// <summary>
	/// Marks the field so an editor drawer can offer sorting layers as a dropdown.
	/// </summary>
	[ChildrenOrderInLayer]
	[SerializeField]
	private string layerName = "Default";

	[SerializeField]
	private int orderInLayer = 1;

	#region UnityEvent

	private void Awake()
	{
		SetLayerName(layerName);
		SetOrderInLayer(orderInLayer);
	}

	private void OnValidate()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	#endregion

	public string LayerName
	{
		get { return layerName; }
		set
		{
			// Skips walking the hierarchy when the value is unchanged.
			if (layerName == value)
			{
				return;
			}
			SetLayerName(value);
		}
	}

	private void SetLayerName(string value)
	{
		// Stores the field first, so Awake's direct call also keeps the value.
		layerName = value;			// プロパティ更新前に呼ばれた場合のための措置
		// trueで非アクティブ子も対象に
		Renderer[] allChildren = gameObject.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer childRendere in allChildren)
		{
			childRendere.sortingLayerName = layerName;
		}
	}

	public int OrderInLayer
	{
		get { return orderInLayer; }
		set
		{
			if (orderInLayer == value)
			{
				return;
			}
			SetOrderInLayer(value);
		}
	}

	private void SetOrderInLayer(int value)
	{
		// GetComponentsInChildren also returns this object's own Renderer, so it is reordered too.
		orderInLayer = value;		// プロパティ更新前に呼ばれた場合のための措置
		// trueで非アクティブ子も対象に
		Renderer[] allChildren = gameObject.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer childRendere in allChildren)
		{
			childRendere.sortingOrder = orderInLayer;
		}
	}
}

/// <summary>
/// 子要素のorder in layerを親から一括で変更する時に、sorting layerをドロップダウンで選択できるようにする
/// Editorフォルダに入れて使いたいので、simple_ui_itemには入れないき
/// </summary>
class ChildrenOrderInLayerAttribute : PropertyAttribute
{
	public ChildrenOrderInLayerAttribute()
	{
	}
}
