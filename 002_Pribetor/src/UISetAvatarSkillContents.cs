/*
 * Holds a fixed list of skill rows and shows, hides or fills them by index, plus a text shown when
 * there are no skills. An index at or past the list size is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISetAvatarSkillContents : MonoBehaviour
{
	[SerializeField]
	private List<UISetAvatarSkill> avatarSkills;

	[SerializeField]
	private GameObject nothingText;

	/// <summary>
	/// 配置
	/// </summary>
	public void AddAvatarSkill(int index, int skillId, Sprite sprite, float time, string name, string description)
	{
		// Only the upper bound of the index is checked; an index at or past the count does
		// nothing.
		if (avatarSkills.Count <= index)
			return;
		avatarSkills[index].gameObject.SetActive(true);
		avatarSkills[index].Init(skillId, sprite, time, name, description);
	}

	/// <summary>
	/// 削除
	/// </summary>
	public void RemoveAvatarSkill(int index)
	{
		if (avatarSkills.Count <= index)
			return;
		avatarSkills[index].gameObject.SetActive(false);
	}

	/// <summary>
	/// 何もない時のテキスト設定
	/// </summary>
	public void SetNothingText(bool isActive)
	{
		nothingText.SetActive(isActive);
	}

	/// <summary>
	/// 取得
	/// </summary>
	public UISetAvatarSkill GetAvatarSkill(int index)
	{
		// Returns null for an index past the end.
		if (avatarSkills.Count <= index)
			return null;
		return avatarSkills[index];
	}

	/// <summary>
	/// 要素数
	/// </summary>
	public int GetAvatarSkillsCount()
	{
		return avatarSkills.Count;
	}
}
