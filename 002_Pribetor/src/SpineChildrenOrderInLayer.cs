using UnityEngine;

public class SpineChildrenOrderInLayer : MonoBehaviour {
	[SerializeField, SpineChildrenOrderInLayerAttribute]
	private string layerName = "Default";
	[SerializeField]
	private int orderInLayer = 1;
	private int appliedOrderInLayer;

	void Awake() {
		SetLayerName(layerName);
		SetOrderInLayer(orderInLayer);
	}

	public string LayerName {
		get { return layerName; }
		set{
			if(layerName == value) return;
			SetLayerName(value);
		}
	}

	private void SetLayerName(string value){
		layerName = value;
		// true also reaches inactive children.
		var renderers = gameObject.GetComponentsInChildren<Renderer>(true);
		foreach(var renderer in renderers) {
			renderer.sortingLayerName = layerName;
		}
	}
	
	public int OrderInLayer {
		get { return orderInLayer; }
		set{
			if(orderInLayer == value) return;

			SetOrderInLayer(value);
		}
	}

	void SetOrderInLayer(int value){
		orderInLayer = value;
		var renderers = gameObject.GetComponentsInChildren<Renderer>(true);
		foreach(var renderer in renderers) {
			// Adds to each renderer's own order, so children keep their relative order. A later
			// call adds only the change, e.g. setting 2 and then 3 shifts by 3.
			renderer.sortingOrder += orderInLayer - appliedOrderInLayer;
		}
		appliedOrderInLayer = orderInLayer;
	}
}
internal class SpineChildrenOrderInLayerAttribute : PropertyAttribute {
	
}
