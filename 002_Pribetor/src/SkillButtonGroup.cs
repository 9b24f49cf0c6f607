/*
 * Builds the skill buttons for the selected avatar and saves and restores their charge progress.
 * Start appends the avatar's two skill ids for its current level to skillIdList. Then, for each id
 * up to the first 0, it instantiates the prefab under the matching grid slot, configures it and
 * shows it. Deserialize must run before Start to take effect. Buttons with a saved value resume
 * charging from it, and buttons without one start fully charged. Serialize writes each button's
 * getSkillTime as JSON, in creation order.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillButtonGroup : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> gridGameObject;
	[SerializeField]
	private GameObject skillButtonPrefab;

	private SkillButtonGroup.ResumeData resumeData = new SkillButtonGroup.ResumeData();

	[SerializeField]
	private List<int> skillIdList = new List<int>();

	[System.NonSerialized]
	private List<SkillButton> buttons = new List<SkillButton>();

	public string Serialize()
	{
		// Cleared first so that repeated calls do not keep appending.
		this.resumeData.getSkillTimes.Clear();
		foreach (SkillButton button in this.buttons)
		{
			this.resumeData.getSkillTimes.Add(button.getSkillTime);
		}
		return JsonUtility.ToJson(resumeData);
	}

	public void Deserialize(string json)
	{
		// A fresh object ensures that fields missing from the JSON keep their defaults and that no
		// earlier data survives.
		this.resumeData = new SkillButtonGroup.ResumeData();
		JsonUtility.FromJsonOverwrite(json, resumeData);
	}

	private void Start()
	{
		this.SetSkillIds();
		for (int i = 0; i < this.skillIdList.Count; i++)
		{
			if (this.skillIdList[i] == 0)
			{
				// An id of 0 marks an empty slot and ends creation, so ids after it are skipped.
				break;
			}
			SkillMaster.Skill skill = SkillManager.GetSkill(this.skillIdList[i]);
			GameObject buttonObject = UnityEngine.Object.Instantiate(this.skillButtonPrefab);
			// Slot i holds button i, so gridGameObject needs at least as many entries as the ids
			// used.
			buttonObject.transform.SetParent(this.gridGameObject[i].transform);
			buttonObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			buttonObject.transform.localScale = new Vector3(1f, 1f, 1f);
			SkillButton skillButton = buttonObject.GetComponent<SkillButton>();
			skillButton.SetSkillButtonProperty(skill.Id, skill.ChargeTime);

			Sprite onSprite = AtlasCache.GetAtlasSprite(Global.skillButtonPath, skill.IconName, AtlasCache.eType.Game);
			Sprite offSprite = AtlasCache.GetAtlasSprite(Global.skillButtonPath, skill.IconName + "_Off", AtlasCache.eType.Game);
			skillButton.SetImage(onSprite, offSprite);
			skillButton.Show(true);
			this.buttons.Add(skillButton);


			// Saved values match buttons by index: with saved data [3.5] and two skills, the first
			// resumes at 3.5 and the second starts ready.
			if (i < this.resumeData.getSkillTimes.Count)
			{
				skillButton.ResetSkillButton();
				skillButton.SetCountDownNumber(this.resumeData.getSkillTimes[i]);
			}
			else
			{
				skillButton.SetSkillButton();
			}
		}
	}
	private void SetSkillIds()
	{
		int selectAvatarId = PlayerData.GetSelectAvatarId();
		int level = PlayerData.GetAvatarStatus(selectAvatarId).Level;
		int avatarLevelTableId = AvatarManager.GetAvatarMaster().GetAvatar(selectAvatarId).AvatarLevelTableId;
		AvatarLevelTableMaster.AvatarLevelTable avatarLevelTableData = AssetBundleResouces.GetAvatarLevelTableMaster().GetAvatarLevelTableData(avatarLevelTableId, level);
		// Adds after any ids already in the serialized list, so ids set in the inspector come
		// first.
		this.skillIdList.Add(avatarLevelTableData.SkillId1);
		this.skillIdList.Add(avatarLevelTableData.SkillId2);
	}

	[System.Serializable]
	public class ResumeData
	{
		public List<float> getSkillTimes = new List<float>();
	}
}
