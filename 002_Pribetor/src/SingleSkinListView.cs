/*
 * Fills a fixed set of skin slots for one package and marks the selected slot by moving a frame
 * over it. Initialize must run first: it stores the package id, then SetSkin loads each skin's
 * unlocked or locked icon and binds a click to OnSkinIcon. Selecting a skin by click,
 * ChangePackage or ChangeFramePos moves the frame and picks background music. A single package
 * with a parent plays its own sound at cue 0, while others play the cue matching the slot index.
 * Selection listeners receive the skin id and, for the description event, the sprite and unlock
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SingleSkinListView : MonoBehaviour
{
	public delegate void DSelectSkinDesc(int id, Sprite sprite,bool isUnlock);

	private event Action<int> EvSelectSkin;
	private event DSelectSkinDesc EvSelectSkinDesc;

	public void AddEvent(Action<int> callBack)
	{
		EvSelectSkin += callBack;
	}

	public void AddEventDesc(DSelectSkinDesc callBack)
	{
		EvSelectSkinDesc += callBack;
	}

	public void Initialize(int packageId)
	{
		SetPackacgeId(packageId);
		SetSkin();
	}

	private void SetPackacgeId(int id)
	{
		packageId = id;
	}

	private void SetSkin()
	{
		// Slot i shows the i-th skin id of the package, so slot order follows the order of this
		// list.
		List<int> skinIdList = PackageManager.GetPackgaeAllSkinId(packageId);

		for (int i = 0; i < skinIdList.Count; i++)
		{
			contentsTransformList[i].GetComponent<Image>().enabled = true;
			SkinMaster.Skin skinData = SkinManager.GetSkin(skinIdList[i]);
			SingleSkin single = contentsTransformList[i].GetComponent<SingleSkin>();
			if (SkinManager.GetUnclockInfoBySkinId(skinData.Id))
			{
				// The sprite name is built from the prefix, the skin name and a suffix: skin name
				// "Alpha" gives "IMG_SkinJacket_Alpha_on" when unlocked and
				// "IMG_SkinJacket_Alpha_off" when locked.
				single.Initialize(skinData.Id, AssetBundlePackageResouces.Skin.GetSprite(skinData.Id, skinIconPath + skinData.SkinName + "_on", AssetBundleSkin.eAtlasType.Jacket), true, SkinManager.GetConformInfoBySkinId(skinData.Id));
			}
			else
			{
				single.Initialize(skinData.Id, AssetBundlePackageResouces.Skin.GetSprite(skinData.Id, skinIconPath + skinData.SkinName + "_off", AssetBundleSkin.eAtlasType.Jacket), false, SkinManager.GetConformInfoBySkinId(skinData.Id));
			}
			// A C# for-loop variable is shared across iterations, so copying it gives each lambda
			// its own slot number instead of the final value of i.
			int idx = i;
			single.RegisterCallBack(() => OnSkinIcon(idx, skinData.Id));
		}
	}

	public Sprite GetSkinIconBySkinId(int skinId)
	{
		for (int i = 0; i < contentsTransformList.Count; i++)
		{
			SingleSkin single = contentsTransformList[i].GetComponent<SingleSkin>();
			if (single.SkinId == skinId)
			{
				return single.GetNowSkinImage();
			}
		}
		// Returns null when no slot holds the id.
		return null;
	}
	public void OnSkinIcon(int idx, int skinId)
	{
		PackageMaster.Package package = PackageManager.GetPackageBySkinId(skinId);
		if (package.Type == PackageMaster.Package.eType.Single && package.ParentId > 0)
		{
			SoundMaster.Sound sound = SoundManager.GetSound(package.SoundId);
			PlaySoundManager.SetBgmCue(sound.Name, true);
			PlaySoundManager.PlayBgmByCueId(0);
		}
		else
		{
			PlaySoundManager.PlayBgmByCueId(idx);
		}
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		frameTransform.anchoredPosition = contentsTransformList[idx].anchoredPosition;
		if (EvSelectSkin != null)
		{
			EvSelectSkin(skinId);
		}
		// The skin is marked confirmed only when a description listener is registered, so without
		// one the new badge stays.
		if (EvSelectSkinDesc != null)
		{
			SingleSkin single = contentsTransformList[idx].GetComponent<SingleSkin>();
			EvSelectSkinDesc(skinId, single.GetNowSkinImage(),single.IsUnclocked);
			// 確認済みのIDを更新
			SkinManager.SetConfirmed(skinId);
			// 確認済みにする
			single.SetConfirm(true);
		}
	}

	public void ChangePackage()
	{
		PackageMaster.Package package = PackageManager.GetPackage(packageId);
		int selectIndex = 0;
		if (package.Type == PackageMaster.Package.eType.Single)
		{
			// For a single package the slot holding the package's last skin id is selected; other
			// package types select slot 0.
			int skinId = PackageManager.GetPackgaeAllSkinId(packageId).LastOrDefault();
			selectIndex = contentsTransformList.FindIndex(x => skinId == x.GetComponent<SingleSkin>().SkinId);
		}
		frameTransform.anchoredPosition = contentsTransformList[selectIndex].anchoredPosition;

		SingleSkin single = contentsTransformList[selectIndex].GetComponent<SingleSkin>();
		if (EvSelectSkin != null)
		{
			EvSelectSkin(single.SkinId);
		}
		if (EvSelectSkinDesc != null)
		{
			EvSelectSkinDesc(single.SkinId, single.GetNowSkinImage(), single.IsUnclocked);
		}
		// Cue 0 plays regardless of which slot was selected.
		PlaySoundManager.PlayBgmByCueId(0);
	}

	public void ChangeFramePos(int skinId)
	{
		List<int> skinIdList = PackageManager.GetPackgaeAllSkinId(packageId);
		bool judge = skinIdList.Contains(skinId);
		if (!judge)
		{
			return;
		}
		// Finds the index of the first occurrence of skinId. The Contains check above guarantees a
		// match, so the default of 0 from FirstOrDefault is not reached.
		int idx = skinIdList.Select((id, index) => new { id, index }).Where(s => s.id == skinId).Select(s => s.index).FirstOrDefault();
		frameTransform.anchoredPosition = contentsTransformList[idx].anchoredPosition;

		PackageMaster.Package package = PackageManager.GetPackageBySkinId(skinId);
		if (package.Type == PackageMaster.Package.eType.Single && package.ParentId > 0)
		{
			SoundMaster.Sound sound = SoundManager.GetSound(package.SoundId);
			PlaySoundManager.SetBgmCue(sound.Name, true);
			PlaySoundManager.PlayBgmByCueId(0);
		}
		else
		{
			PlaySoundManager.PlayBgmByCueId(idx);
		}
	}

	[SerializeField]
	private int packageId;

	[SerializeField]
	private List<RectTransform> contentsTransformList = new List<RectTransform>();

	[SerializeField]
	private RectTransform frameTransform;
	private readonly string skinIconPath = "IMG_SkinJacket_";
}
