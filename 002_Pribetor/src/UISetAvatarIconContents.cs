/*
 * Fills a fixed, inspector-assigned list of icon slots by index. An index at or past the list size
 * is ignored by AddAvatarIcon and yields null from GetAvatarIcon, so callers can offer more
 * avatars than there are slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UISetAvatarIconContents : MonoBehaviour {

	[SerializeField] private List<UISetAvatarIcon> avatarIcons;

	public void AddAvatarIcon(int index, int avatarId, Sprite sprite, bool isNew, Action<int> onClickAction) {
		if (avatarIcons.Count <= index) {
			return;
		}
		
		avatarIcons[index].Init(avatarId, sprite, isNew, onClickAction);
	}
	
	public UISetAvatarIcon GetAvatarIcon(int index) {
		if (avatarIcons.Count <= index) {
			return null;
		}
		
		return avatarIcons[index];
	}
	
	public int GetAvatarIconsCount() {
		return avatarIcons.Count;
	}
}
