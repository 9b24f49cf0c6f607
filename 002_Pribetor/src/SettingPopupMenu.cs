using UnityEngine;

public class SettingPopupMenu : MonoBehaviour {

	// Use this for initialization
	private void Start () {

	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	/// <summary>
	/// Closes whichever popup is on top, which is expected to be this menu.
	/// </summary>
	public void OnCloseButton()
	{
		PopupMenuLoader.CloseTopMenu();
	}

	public void OnSoundButton()
	{
		PopupMenuLoader.LoadPopupMenu( PopupMenuLoader.ePopupType.Sound );
	}
}
