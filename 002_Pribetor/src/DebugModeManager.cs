/*
 * Shows and hides a debug popup. OpenPopUp creates it once from the "Debug/DebugModePopup"
 * resource under the popup canvas. Later opens reactivate that same object, and closing only
 * deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグメニューを開くボタンのオブジェクト制御
/// </summary>
public class DebugModeManager : SingletonMonoBehaviour<DebugModeManager> {

	[SerializeField] private GameObject debugConsolePrefab;
	[SerializeField] private GameObject memoryCheckPrefab;

	private GameObject popupObj;
	private RectTransform rootCanvasRect;
	private Camera rootCanvasCamera;

	private bool isPopuping = false;

	private Vector2 lastPositionInCanvas = Vector2.zero;

	public static void CreateObject()
	{
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update () {
	}

	void TogglePopUp() {
		// Opens when the popup was never created or is currently hidden, and closes it otherwise.
		if(popupObj==null || !popupObj.activeSelf) {
			OpenPopUp();
		}
		else {
			ClosePopUp();
		}
	}

	void OpenPopUp() {

		if(popupObj == null) {

			popupObj = Instantiate(Resources.Load<GameObject>("Debug/DebugModePopup"));
			// Passing false to SetParent keeps the local transform, so the position and scale set
			// next are relative to the canvas.
			popupObj.transform.SetParent(SingletonMonoBehaviour<PopupMenuLoader>.Instance.GetPopupCanvas().transform, false);
			popupObj.transform.localPosition = Vector2.zero;
			popupObj.transform.localScale = Vector3.one;
		}

		popupObj.SetActive(true);
	}

	void ClosePopUp() {

		if(popupObj != null) {
			popupObj.SetActive(false);
		}
	}
}
