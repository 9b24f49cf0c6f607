/*
 * Shows one achievement's icon from the achievement atlas and removes the lock cover once the
 * achievement is unlocked. SetSingleContent must run before any click, because OnClick plays a
 * sound and then passes the stored id and this transform to the callback it supplied.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;

public class AchievementDetail : MonoBehaviour
{
	[SerializeField]
	private Image iconImage;

	[SerializeField]
	private Image lockImage;

	private int achievementId;

	private Action<int, Transform> action;

	public void SetSingleContent(int achievementId, Action<int, Transform> action)
	{
		this.achievementId = achievementId;
		SetAchievementImage(achievementId, action);
	}

	private void SetAchievementImage(int achievementId, Action<int, Transform> action)
	{
		// The callback is stored before the sprite lookup, so clicks still reach it when no icon
		// is found.
		this.action = action;
		string iconName = AchievementManager.GetIconName(achievementId);

		// 実績アイコン取得
		Sprite sprite = AtlasCache.GetAtlasSprite(Global.achievementIconAtlasImage, iconName, AtlasCache.eType.Achievement);

		// With no sprite, the lock cover stays.
		if (sprite == null)
		{
			return;
		}

		// アトラスから該当のipveアイコンを取得しセット
		this.iconImage.sprite = sprite;

		// The lock is removed only when a sprite was found and the achievement is achieved.
		// Destroy removes just the Image component, not its GameObject.
		if (AchievementManager.IsAchieved(achievementId))
		{
			// 実績を解除済みの場合は、カバーの画像を破棄する
			Destroy(this.lockImage);
			this.lockImage = null;
		}
	}

	public void OnClick()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		action.Invoke(achievementId, this.transform);
	}
}
