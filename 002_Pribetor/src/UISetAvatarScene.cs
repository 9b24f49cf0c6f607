/*
 * Drives the avatar selection screen. Start keeps only avatars whose package is owned, fills the
 * detail panel for the current avatar and builds a paged icon picker. Clicking an icon shows that
 * avatar's details, clears its new mark and moves the selection frame. The set button saves the
 * choice and returns to the previous scene only when the player owns the avatar. Icons are laid
 * out in pages, each a copy of avatarIconContents with a fixed number of slots, so a position in
 * the avatar list maps to a page and a slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Mobcast.Coffee.UI;

public class UISetAvatarScene : MonoBehaviour, IUIScene
{
	[SerializeField]
	Text avatarName;

	[SerializeField]
	GameObject avatarParentObject;

	[SerializeField]
	GameObject avatarObject;

	[SerializeField]
	Image avatarImage;

	[SerializeField]
	Text avatarLevel;

	[SerializeField]
	Text avatarNextExp;

	[SerializeField]
	Slider avatarExpGauge;

	[SerializeField]
	Text avatarScore;

	[SerializeField]
	GameObject star;

	[SerializeField]
	GameObject starOff;

	[SerializeField]
	Text packageName;

	[SerializeField]
	UISetAvatarSkillContents avatarSkillContents;

	[SerializeField]
	Text avatarCondition;

	[SerializeField]
	UISetAvatarIconContents avatarIconContents;

	[SerializeField, Header("配置の間隔")]
	float offset;

	[SerializeField]
	ScrollGuide scrollGuide;

	/// <summary>
	/// Holds one entry per instantiated page, in the order the pages were added to the scroll
	/// content.
	/// </summary>
	List<UISetAvatarIconContents> contentList = new List<UISetAvatarIconContents>();

	[SerializeField]
	Transform setText;

	[SerializeField]
	Transform setFrame;

	[SerializeField]
	GameObject changebarParent;

	[SerializeField]
	GameObject nextButtonObject;

	[SerializeField]
	GameObject prevButtonObject;

	[SerializeField]
	GameObject avatarConditionObject;

	[SerializeField]
	GameObject avatarSelectInfo;

	[SerializeField]
	ScrollSnap selector;

	GameAvatarMaster gameAvatarMaster;

	AvatarLevelTableMaster levelMaster;


	/// <summary>
	/// Holds the id shown in the detail panel. It is 0 until SetAvatarData runs, and the set and
	/// info buttons treat 0 as nothing selected.
	/// </summary>
	private int selectAvatarId;

	/// <summary>
	/// Holds the avatars that pass the ownership filter in Start, in master order; page and slot
	/// positions are derived from this order.
	/// </summary>
	List<AvatarMaster.Avatar> avatarList = new List<AvatarMaster.Avatar>();

	void Start()
	{
		gameAvatarMaster = AvatarManager.GetGameAvatarMaster();
		levelMaster = AssetBundleResouces.GetAvatarLevelTableMaster();
		List<PackageMaster.Package> packageList = new List<PackageMaster.Package>();
		// A single package counts only if its single purchase exists and is paid; every other
		// package type from the region list is kept.
		foreach (PackageMaster.Package package in PackageManager.GetRegionPurchasePackageList(true))
		{
			if (package.Type == PackageMaster.Package.eType.Single)
			{
				PurchaseMaster.Purchase purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.Single);
				if (purchase != null && PurchaseManager.IsPaied(purchase.Id))
				{
					packageList.Add(package);
				}
			}
			else
			{
				packageList.Add(package);
			}
		}
		avatarList = new List<AvatarMaster.Avatar>();
		foreach (AvatarMaster.Avatar avatar in AvatarManager.GetAvatarMaster().AvatarList)
		{
			// An avatar is kept when its package id matches one of the kept packages.
			if (packageList.FirstOrDefault(x => x.Id == PackageManager.GetPackageByAvatarId(avatar.AvatarId).Id) != null)
			{
				avatarList.Add(avatar);
			}
		}

		// 選択アバター設定
		SetAvatarData(PlayerData.GetSelectAvatarId());

		// ピッカー設定
		InitScrollSelector();
	}

	/// <summary>
	/// アバターデータ設定
	/// </summary>
	/// <param name="avatarId">アバターID</param>
	private void SetAvatarData(int avatarId)
	{
		// The id is stored before anything else, so the set and info buttons act on the avatar
		// last shown, even an unowned one.
		selectAvatarId = avatarId;

		PlayerData.AvatarStatus status = PlayerData.GetAvatarStatus(avatarId);
		AvatarMaster.Avatar master = AvatarManager.GetAvatar(avatarId);

		// アバターのステータス
		if (status == null)
		{
			// No status means the player does not own the avatar. The panel shows a placeholder
			// name, the off icon instead of an animated model, level 1 of the maximum, and the
			// minimum-level score and skills as locked.
			avatarName.text = "????????";
			avatarParentObject.SetActive(false);
			if (avatarObject != null)
			{
				Destroy(avatarObject);
			}
			avatarImage.enabled = true;
			avatarImage.sprite = AssetBundlePackageResouces.Avatar.GetAvatarSprite(avatarId, "Avatar_Icon_off_" + avatarId, AssetBundleAvatar.eAtlasType.Icon);
			avatarLevel.text = "1/" + master.MaxLevel;
			avatarNextExp.text = string.Empty;
			avatarExpGauge.value = 0f;
			star.SetActive(false);
			starOff.SetActive(true);
			packageName.text = master.AvatarDescription;

			AvatarLevelTableMaster.AvatarLevelTable max = levelMaster.GetAvatarLevelTableData(master.AvatarLevelTableId, master.MaxLevel);
			AvatarLevelTableMaster.AvatarLevelTable min = levelMaster.GetAvatarLevelTableData(master.AvatarLevelTableId, master.MinLevel);
			avatarScore.text = min.ScoreValue.ToString();
			SetSkillContents(0, false, min.SkillId1);
			SetSkillContents(1, false, min.SkillId2);
			// The nothing text appears only when neither skill slot has an id above 0.
			avatarSkillContents.SetNothingText(min.SkillId1 <= 0 && min.SkillId2 <= 0);

			avatarCondition.text = master.AvatarDescriptionCondition;
			avatarConditionObject.SetActive(true);
			avatarSelectInfo.SetActive(false);
		}
		else
		{
			AvatarLevelTableMaster.AvatarLevelTable statusLevel = levelMaster.GetAvatarLevelTableData(master.AvatarLevelTableId, status.Level);
			// The model shown comes from the avatar's last game stage entry.
			GameAvatarMaster.GameAvatar gameAvatar = gameAvatarMaster.GetGameAvatarLastStage(avatarId);
			avatarName.text = master.DisplayName;
			avatarParentObject.SetActive(true);
			if (avatarObject != null)
			{
				Destroy(avatarObject);
			}
			// On each call the previous model is destroyed and a new one is placed under the
			// parent at zero position and unit scale.
			avatarObject = Instantiate(AssetBundlePackageResouces.Avatar.GetAvatarPrefab(gameAvatar.GameAvatarId));
			avatarObject.transform.SetParent(avatarParentObject.transform);
			avatarObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			avatarObject.transform.localScale = new Vector3(1f, 1f, 1f);
			avatarObject.GetComponent<AvatarAnimator>().StartAnimation(AvatarAnimator.eState.Idle);
			avatarImage.enabled = false;
			// At maximum level the panel shows MAX, a full gauge and the lit star.
			if (status.Level == master.MaxLevel)
			{
				avatarLevel.text = "MAX";
				avatarNextExp.text = string.Empty;
				avatarExpGauge.value = 1f;
				star.SetActive(true);
				starOff.SetActive(false);
			}
			else
			{
				avatarLevel.text = status.Level + "/" + master.MaxLevel;
				AvatarLevelTableMaster.AvatarLevelTable nextLevel = levelMaster.GetAvatarLevelTableData(master.AvatarLevelTableId, status.Level + 1);
				// Remaining exp is the next level's exp minus the current exp. With 500 needed and
				// 320 held, this shows "(NEXT 180)" and a gauge of 320/500 = 0.64.
				avatarNextExp.text = "(NEXT " + (nextLevel.Exp - status.Exp) + ")";
				avatarExpGauge.value = (float)status.Exp / (float)nextLevel.Exp;
				star.SetActive(false);
				starOff.SetActive(true);
			}
			packageName.text = master.AvatarDescription;
			avatarScore.text = statusLevel.ScoreValue.ToString();
			SetSkillContents(0, true, statusLevel.SkillId1);
			SetSkillContents(1, true, statusLevel.SkillId2);
			avatarSkillContents.SetNothingText(statusLevel.SkillId1 <= 0 && statusLevel.SkillId2 <= 0);
			avatarConditionObject.SetActive(false);
			avatarSelectInfo.SetActive(true);
		}
	}

	void SetSkillContents(int index, bool isOn, int skillId)
	{
		// A skill id of 0 or less hides the slot. Otherwise an owned avatar gets the on icon with
		// the real name, description and charge time, and an unowned one gets the off icon with a
		// masked name, empty description and zero time.
		if (skillId > 0)
		{
			SkillMaster.Skill skill = SkillManager.GetSkill(skillId);
			if (isOn)
			{
				Sprite sprite = AtlasCache.GetAtlasSprite(Global.iconSkillPath, "IMG_Common_SkillIcon_on_" + (int)skill.Type, AtlasCache.eType.Common);
				avatarSkillContents.AddAvatarSkill(index, skillId, sprite, skill.ChargeTime, skill.SkillName, skill.SkillDescription);
			}
			else
			{
				Sprite sprite = AtlasCache.GetAtlasSprite(Global.iconSkillPath, "IMG_Common_SkillIcon_off_" + (int)skill.Type, AtlasCache.eType.Common);
				avatarSkillContents.AddAvatarSkill(index, skillId, sprite, 0f, "????????", string.Empty);
			}
		}
		else
		{
			avatarSkillContents.RemoveAvatarSkill(index);
		}
	}

	/// <summary>
	/// スクロールセレクター初期化
	/// </summary>
	void InitScrollSelector()
	{
		// Page count rounds up: 10 avatars with 4 icons per page gives ceil(2.5) = 3 pages.
		int count = Mathf.CeilToInt((float)avatarList.Count / (float)avatarIconContents.GetAvatarIconsCount());
		for (int i = 0; i < count; i++)
		{
			GameObject instance = Instantiate(avatarIconContents.gameObject);
			instance.transform.SetParent(selector.scrollRect.content);
			// childCount already includes the new page, so with an empty content the pages sit at
			// 1×, 2× and 3× offset.
			var posX = selector.scrollRect.content.childCount * offset;
			instance.transform.localPosition = new Vector3(posX, 0, 0);
			instance.transform.localScale = Vector3.one;
			contentList.Add(instance.GetComponent<UISetAvatarIconContents>());

			// Each page also adds one change-bar image to the scroll guide.
			Sprite sprite = AtlasCache.GetAtlasSprite(Global.commonAtlasPath, "SelectMode_changebar", AtlasCache.eType.Common);
			GameObject changebarObject = new GameObject();
			Image img = changebarObject.AddComponent<Image>();
			img.sprite = sprite;
			changebarObject.transform.SetParent(changebarParent.transform);
			changebarObject.transform.localScale = new Vector3(1f, 1f, 1f);
			scrollGuide.AddImage(img);
		}

		// Change bars are shown only when there is more than one page.
		if (selector.scrollRect.content.childCount > 1) changebarParent.SetActive(true);
		else  changebarParent.SetActive(false);

		int avatarIndex = 0;
		int contentIndex = 0;
		int selectIndex = 0;
		UISetAvatarIconContents addContent = null;
		foreach (AvatarMaster.Avatar avatar in avatarList)
		{
			// avatarIndex is the slot within the current page; when it is 0, the next page is
			// fetched.
			if (avatarIndex == 0)
			{
				addContent = contentList[contentIndex];
			}
			var status = PlayerData.GetAvatarStatus(avatar.AvatarId);
			if (status == null)
			{
				var sprite = AssetBundlePackageResouces.Avatar.GetAvatarSprite(avatar.AvatarId, "Avatar_Icon_off_" + avatar.AvatarId, AssetBundleAvatar.eAtlasType.Icon);
				addContent.AddAvatarIcon(avatarIndex, avatar.AvatarId, sprite, false, OnClickAvatarIcon);
			}
			else
			{
				var sprite = AssetBundlePackageResouces.Avatar.GetAvatarSprite(avatar.AvatarId, "Avatar_Icon_on_" + avatar.AvatarId, AssetBundleAvatar.eAtlasType.Icon);
				addContent.AddAvatarIcon(avatarIndex, avatar.AvatarId, sprite, status.IsNew, OnClickAvatarIcon);
				// For the avatar currently set, which must be owned, the code remembers its page
				// for the first snap and attaches the set label and frame to its icon.
				if (PlayerData.GetSelectAvatarId() == avatar.AvatarId)
				{
					selectIndex = contentIndex;
					setText.SetParent(addContent.GetAvatarIcon(avatarIndex).transform);
					setText.localPosition = new Vector3(0f, 0f, 0f);
					setText.localScale = new Vector3(1f, 1f, 1f);
					setFrame.SetParent(addContent.GetAvatarIcon(avatarIndex).transform);
					setFrame.localPosition = new Vector3(0f, 0f, 0f);
					setFrame.localScale = new Vector3(1f, 1f, 1f);
				}
			}
			avatarIndex++;
			// The slot wraps to the next page when the slot count is reached: with 4 slots, the
			// fifth avatar goes to page 1, slot 0.
			if (avatarIndex >= avatarIconContents.GetAvatarIconsCount())
			{
				avatarIndex = 0;
				contentIndex++;
			}
		}
		// The picker starts on the page holding the current avatar, or on page 0 if that avatar is
		// not in the list.
		selector.snapIndex = selectIndex;
	}

	/// <summary>
	/// アイコンクリック時の処理
	/// </summary>
	public void OnClickAvatarIcon(int avatarId)
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		// The detail panel updates for any clicked avatar, owned or not.
		SetAvatarData(avatarId);

		int avatarIndex = 0;
		int contentIndex = 0;
		UISetAvatarIconContents addContent = null;
		// Walks the same page and slot order as InitScrollSelector to find the clicked avatar's
		// icon.
		foreach (AvatarMaster.Avatar avatar in avatarList)
		{
			if (avatarIndex == 0)
			{
				addContent = contentList[contentIndex];
			}
			if (avatarId == avatar.AvatarId)
			{
				PlayerData.AvatarStatus status = PlayerData.GetAvatarStatus(avatarId);
				// Clearing the new mark hides the badge and registers the avatar again with its
				// level and exp unchanged and the new flag set to false.
				if (status != null && status.IsNew)
				{
					addContent.GetAvatarIcon(avatarIndex).SetNewActive(false);
					PlayerData.RegisterAvatar(avatarId, status.Level, status.Exp, false);
				}
				// Only the selection frame moves; the set label stays on the avatar that is
				// actually set until the set button is used.
				setFrame.SetParent(addContent.GetAvatarIcon(avatarIndex).transform);
				setFrame.localPosition = new Vector3(0f, 0f, 0f);
				setFrame.localScale = new Vector3(1f, 1f, 1f);
				break;
			}
			avatarIndex++;
			if (avatarIndex >= avatarIconContents.GetAvatarIconsCount())
			{
				avatarIndex = 0;
				contentIndex++;
			}
		}
	}

	public void OnClickAvatarSet()
	{
		// Does nothing when no avatar has been shown.
		if (selectAvatarId <= 0)
		{
			return;
		}

		PlayerData.AvatarStatus avatarStatus = PlayerData.GetAvatarStatus(selectAvatarId);
		// An unowned avatar cannot be set; only the negative sound plays.
		if (avatarStatus == null)
		{
			PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
			return;
		}
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Ok);
		// The barrier shown here is hidden again in OnExitScreenStaging.
		OutGameScene.ShowBarrier();
		PlayerData.ChangeSelectAvatarId(selectAvatarId);
		SceneChanger.ChangeScene(SceneChanger.PrevScene);
	}

	public void OnClickBackButton()
	{
		OutGameScene.ShowBarrier();
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
		SceneChanger.ChangeScene(SceneChanger.PrevScene);
	}

	public void OnEntryScreenStaging()
	{

	}

	public void OnExitScreenStaging()
	{
		// Removes this scene by the name that the AddSceneTool on the same object reports.
		OutGameScene.DeleteSceneBySceneName(gameObject.GetComponent<AddSceneTool>().GetSceneName());
		OutGameScene.HideBarrier();
	}

	public void OnInfoButton()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		// Falls back to the player's set avatar when nothing has been selected.
		int avatarId = selectAvatarId;
		if (avatarId <= 0)
		{
			avatarId = PlayerData.GetSelectAvatarId();
		}
		PackageMaster.Package package = PackageManager.GetPackageByAvatarId(avatarId);
		// Album packages open a package popup, and single packages open the single skin scene with
		// the package's first hard skin id. Other package types do nothing.
		if (package.Type == PackageMaster.Package.eType.Album)
		{
			PopupMenuLoader.LoadPackagePopup(package.Id);
		}
		else if (package.Type == PackageMaster.Package.eType.Single)
		{
			GameInfomationManager.PackageId = package.Id;
			GameInfomationManager.SkinId = package.HardSkinIdList[0];
			SceneChanger.ChangeScene(SceneChanger.eScene.SINGLESKIN);
		}
	}

	public void OnHelp(int helpId)
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		PopupMenuLoader.LoadOptionHelpListPopup(false, true);
		// The help list popup opens first, then the description for helpId, taken from the help
		// master loaded from Resources.
		HelpMaster helpMaster = Resources.Load<HelpMaster>("Common/InternalMasterIntl/Popup/HelpMaster");
		PopupMenuLoader.LoadOptionHelpDescriptionPopup(helpMaster.GetHelp(helpId), true);
	}
	
	/// <summary>
	/// 矢印制御
	/// </summary>
	public void OnSnap(ScrollSnap snap)
	{
		// Both arrows are turned off, then set from the snap state, so each shows only when a snap
		// in that direction is possible.
		nextButtonObject.SetActive(false);
		prevButtonObject.SetActive(false);
		nextButtonObject.SetActive(snap.canNextSnap);
		prevButtonObject.SetActive(snap.canPrevSnap);
	}
}
