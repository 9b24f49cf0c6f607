/*
 * One avatar slot: it shows the given sprite, toggles a "new" badge, and on click passes its
 * avatar id to a callback supplied by the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UISetAvatarIcon : MonoBehaviour {

	[SerializeField] private Image image;
	[SerializeField] private Button button;
	[SerializeField] private GameObject newObject;
	
	private int avatarId;

	public void Init(int avatarId, Sprite sprite, bool isNew, Action<int> onClickAction) {
		this.avatarId = avatarId;
		
		image.gameObject.SetActive(true);
		image.sprite = sprite;
		newObject.SetActive(isNew);
		
		// A fresh event replaces onClick as a whole, so calling Init again drops earlier
		// listeners, including any set in the inspector.
		Button.ButtonClickedEvent clickedEvent = new Button.ButtonClickedEvent();
		clickedEvent.AddListener(() => {
			onClickAction(avatarId);
		});
		this.button.onClick = clickedEvent;
	}
	
	public void SetNewActive(bool active) {
		newObject.SetActive(active);
	}
}
