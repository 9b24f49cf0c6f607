/*
 * On Awake, applies the android object according to the chosen type: it sets it as this Image's
 * sprite, or it activates it as a GameObject.
 */
using UnityEngine;

public class IosAndroidChanger : MonoBehaviour
{
	[SerializeField]
	private eType type;
	[SerializeField]
	private Object ios;
	[SerializeField]
	private Object android;

	private void Awake()
	{
		switch(type)
		{
			case eType.Image:
				ChangeImage();
				break;
			case eType.GameObject:
				ChangeGameObject();
				break;
		}
	}

	private void ChangeImage()
	{
		var image = this.GetComponent<UnityEngine.UI.Image>();
		image.sprite = android as Sprite;
	}

	private void ChangeGameObject()
	{
		var obj = android as GameObject;
		obj.SetActive(true);
	}

	public enum eType
	{
		Image,
		GameObject,
	}
}
