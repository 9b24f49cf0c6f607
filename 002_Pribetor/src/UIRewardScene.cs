/*
 * Runs the post-game reward screen in two tap-driven stages. The image stage slides in one avatar
 * or skin reward at a time, and the text stage shows lumi reward titles in groups of up to five
 * rows. Start picks the opening stage from the last game's counts and starts IESlide, which builds
 * the reward lists and steps through both stages. IESlide pauses on flags that OnTap sets:
 * isRewardImageTap advances an image and isRewardImageEnd ends the image stage. isRewardTextTap
 * advances a text group; once it is set at the end, the next tap leaves the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardScene : MonoBehaviour, IUIScene
{
	[SerializeField]
	private FadeCanvas fadeCanvas;

	[SerializeField]
	private UIRewardText uiRewardText;

	[SerializeField]
	private UIRewardImage uiRewardImage;

	[SerializeField]
	private RectTransform slideRewardImage;

	[SerializeField]
	private Image rewardImage;

	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text unlockText;

	[SerializeField]
	private GameObject recordingObject;

	/// <summary>
	/// The reward lists and title lists are parallel: entry i of a title list is the achievement
	/// title of reward i.
	/// </summary>
	private List<RewardMaster.Reward> lumiRewardList = new List<RewardMaster.Reward>();

	private List<string> lumiRewardTitleList = new List<string>();

	private List<RewardMaster.Reward> itemRewardList = new List<RewardMaster.Reward>();

	private List<string> itemRewardTitleList = new List<string>();

	private bool isRewardImageEnd;

	private bool isRewardImageTap;

	private bool isRewardTextTap;

	private void Start()
	{
		uiRewardText.gameObject.SetActive(false);
		bool active = false;
		// The image panel is used only when the last game gave at least one avatar or skin.
		if (AchievementManager.GetLastGameAvatarCount() > 0 || AchievementManager.GetLastGameSkinCount() > 0)
		{
			active = true;
		}
		else
		{
			active = false;
		}
		uiRewardImage.gameObject.SetActive(active);
		// With lumi rewards and no image rewards, the image stage is marked over at once and the
		// text panel is shown; with no lumi rewards, the text panel stays hidden.
		if (0 < AchievementManager.GetLastGameLumiCount())
		{
			if (active)
			{
				uiRewardText.gameObject.SetActive(false);
			}
			else
			{
				isRewardImageEnd = true;
				uiRewardText.gameObject.SetActive(true);
			}
		}
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.RewardGet);

		StartCoroutine(IESlide());

		recordingObject.SetActive(PlayerData.eRecordingType.Off != PlayerData.GetRecordingType());
	}

	private IEnumerator IESlide()
	{
		List<AchievementMaster.AchievementConditionTable> lastAchivedIdList = AchievementManager.GetLastAchivedIdList();
		// Each achievement's rewards are split by type, and an achievement with several rewards
		// adds its title once per reward.
		for (int i = 0; i < lastAchivedIdList.Count; i++)
		{
			for (int j = 0; j < lastAchivedIdList[i].RewardIdList.Count; j++)
			{
				RewardMaster.Reward reward = AchievementManager.GetReward(lastAchivedIdList[i].RewardIdList[j]);
				if (reward.Type == RewardMaster.eRewardType.Lumi)
				{
					lumiRewardList.Add(reward);
					lumiRewardTitleList.Add(lastAchivedIdList[i].Title);
				}
				else
				{
					itemRewardList.Add(reward);
					itemRewardTitleList.Add(lastAchivedIdList[i].Title);
				}
			}
		}
		for (int i = 0; i < itemRewardList.Count; i++)
		{
			switch (itemRewardList[i].Type)
			{
			case RewardMaster.eRewardType.Avatar:
			{
				PackageMaster.Package packageByAvatarId = PackageManager.GetPackageByAvatarId(itemRewardList[i].Param);
				rewardImage.sprite = AssetBundlePackageResouces.Avatar.GetAvatarSprite(itemRewardList[i].Param, "Avatar_Icon_on_" + itemRewardList[i].Param, AssetBundleAvatar.eAtlasType.Icon);
				string avatarName = AvatarManager.GetAvatar(itemRewardList[i].Param).DisplayName;
				unlockText.text = LocalizeManager.ReplaceIdText("REWARD_UNLOCK_AVATAR", "[AVATAR_NAME]", avatarName);
				break;
			}
			case RewardMaster.eRewardType.Skin:
			{
				SkinMaster.Skin skin = SkinManager.GetSkin(itemRewardList[i].Param);
				rewardImage.sprite = AssetBundlePackageResouces.Skin.GetSprite(skin.Id, "IMG_SkinJacket_" + skin.SkinName + "_on", AssetBundleSkin.eAtlasType.Jacket);
				unlockText.text = LocalizeManager.ReplaceIdText("REWARD_UNLOCK_SKIN", "[SKIN_NAME]", skin.DisplayName);
				break;
			}
			default:
				// A reward that is neither avatar nor skin moves on to the next index without
				// sliding or waiting for a tap.
				continue;
			}
			titleText.text = itemRewardTitleList[i];
			// The panel slides from x = 1000 to 0 at 100 per frame, about ten frames. Leaving also
			// takes about ten frames down to -1000, and the next reward restarts at 1000.
			slideRewardImage.anchoredPosition = new Vector2(1000f, 0f);
			yield return new WaitWhile(delegate
			{
				slideRewardImage.anchoredPosition = new Vector2(slideRewardImage.anchoredPosition.x - 100f, 0f);
				if (slideRewardImage.anchoredPosition.x <= 0f)
				{
					slideRewardImage.anchoredPosition = new Vector2(0f, 0f);
					return false;
				}
				return true;
			});
			// The last reward stays on screen without a wait here. Because isRewardImageTap is set
			// true below, the tap that follows reaches the final branch of OnTap.
			if (i == itemRewardList.Count - 1)
			{
				break;
			}
			yield return new WaitWhile(() => !isRewardImageTap);
			// Cleared after each tap, so the next reward waits for a fresh one.
			isRewardImageTap = false;
			yield return new WaitWhile(delegate
			{
				slideRewardImage.anchoredPosition = new Vector2(slideRewardImage.anchoredPosition.x - 100f, 0f);
				if (slideRewardImage.anchoredPosition.x <= -1000f)
				{
					slideRewardImage.anchoredPosition = new Vector2(-1000f, 0f);
					return false;
				}
				return true;
			});
		}
		// Marks every image as shown, so the next tap ends the image stage instead of advancing.
		isRewardImageTap = true;
		yield return new WaitWhile(() => !isRewardImageEnd);
		List<string> lumiList = new List<string>();
		for (int i = 0; i < lumiRewardList.Count; i++)
		{

            RewardMaster.eRewardType rewardType = lumiRewardList[i].Type;
            if (rewardType != RewardMaster.eRewardType.Lumi)
			{
				continue;
			}
			lumiList.Add(lumiRewardTitleList[i]);

			// Every fifth title flushes a full group; e.g. 12 titles show 5, wait for a tap, show
			// 5, wait, and then show the last 2 after the loop.
			if(lumiList.Count >= 5)
            {
				uiRewardText.Initialize(lumiList);
				lumiList.Clear();

				uiRewardText.SlideIn();

				// When the fifth title is also the last, no tap is awaited, and the list is
				// already cleared, so nothing is shown twice.
				if (i == lumiRewardList.Count - 1)
				{
					break;
				}

				yield return new WaitWhile(() => !isRewardTextTap);
				isRewardTextTap = false;
			}
		}

		if (lumiList.Count > 0)
        {
			uiRewardText.Initialize(lumiList);
			uiRewardText.SlideIn();
		}
		// From here on, a tap leaves the scene.
		isRewardTextTap = true;
	}

	public void OnTap()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        int lastGameLumiCount = AchievementManager.GetLastGameLumiCount();
		// Text stage: a tap while a group is pending stops its slide and lets IESlide show the
		// next group. A tap after the last group leaves the scene, through IEStopRecording when
		// recording is on.
		if (isRewardImageEnd)
		{
			if (!isRewardTextTap)
			{
				isRewardTextTap = true;
				uiRewardText.SlideStop();
			}
			else
			{
				OutGameScene.ShowBarrier();
				if (PlayerData.eRecordingType.Off == PlayerData.GetRecordingType())
				{
					SceneChanger.BackFromGame();
				}
				else
				{
					StartCoroutine(IEStopRecording());
				}
			}
		}
		else if (!isRewardImageTap)
		{
			// Image stage: a tap lets IESlide slide the current reward out and show the next.
			isRewardImageTap = true;
		}
		else
		{
			// A tap on the last image ends the image stage. With no lumi rewards, the same tap
			// recurses with isRewardTextTap set and leaves. Otherwise it swaps to the text panel
			// with every row hidden until IESlide fills them.
			isRewardImageEnd = true;
			if (lumiRewardList.Count <= 0)
			{
				isRewardTextTap = true;
				OnTap();
				return;
			}
			uiRewardImage.gameObject.SetActive(false);
			uiRewardText.gameObject.SetActive(true);
			uiRewardText.Initialize(new List<string>());
		}
	}

	private IEnumerator IEStopRecording()
	{
		// FullOn stops the face-camera session a frame before capture is stopped, and the scene is
		// left right after stopping.
		if (PlayerData.GetRecordingType() == PlayerData.eRecordingType.FullOn)
		{
			Everyplay.FaceCamStopSession();
			yield return null;
		}

		Everyplay.StopRecording();

		SceneChanger.BackFromGame();
	}

	public void OnStopRecording()
	{
		if (PlayerData.eRecordingType.Off != PlayerData.GetRecordingType())
		{
			StartCoroutine(IERecording());
		}
	}

	private IEnumerator IERecording()
	{
		Everyplay.SetMetadata("PlayerName", PlayerData.GetPlayerName());
		Everyplay.SetMetadata("Score", GameInfomationManager.GetScore());
		if (PlayerData.GetRecordingType() == PlayerData.eRecordingType.FullOn)
		{
			Everyplay.FaceCamStopSession();
			yield return null;
		}

		Everyplay.StopRecording();

		yield return null;

		Everyplay.PlayLastRecording();

		TotalAnalytics.CustomEvent("UT_Client_EveryPlay", "feed", true, TotalAnalytics.eType.All);

		PlaySoundManager.Pause();
		Everyplay.WasClosed += CloseEveryplay;
	}

	private void CloseEveryplay()
	{
		PlaySoundManager.Resume();
		Everyplay.WasClosed -= CloseEveryplay;
	}

	public void OnEntryScreenStaging()
	{
		fadeCanvas.StartFadeIn();
	}

	public void OnExitScreenStaging()
	{
		StartCoroutine(ExitStaging());
	}

	private IEnumerator ExitStaging()
	{
		float t = fadeCanvas.FadeOutSec;
		fadeCanvas.StartFadeOut();
		yield return new WaitForSeconds(t);
		OutGameScene.DeleteSceneBySceneName(base.gameObject.GetComponent<AddSceneTool>().GetSceneName());
		OutGameScene.HideBarrier();
	}

	public void OnSNSClick(int type)
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		SingletonMonoBehaviour<SocialManager>.Instance.OnClickFeedImage(type);

		string feedType = string.Empty;

        // The feed type depends on the stage: SNS_2 during the image stage and SNS_3 after it,
        // with 1, 2 or 3 appended for Facebook, Twitter or any other type; e.g. Twitter during the
        // image stage logs SNS_22.
        if (isRewardImageEnd)
        {
			feedType = "SNS_3";
		}
        else
        {
			feedType = "SNS_2";
		}

		switch ((SocialManager.Type)type)
		{
			case SocialManager.Type.Facebook:
				TotalAnalytics.CustomEvent("UT_Client_SNS", "sns", feedType + "1", TotalAnalytics.eType.All);
				break;

			case SocialManager.Type.Twitter:
				TotalAnalytics.CustomEvent("UT_Client_SNS", "sns", feedType + "2", TotalAnalytics.eType.All);
				break;

			default:
				TotalAnalytics.CustomEvent("UT_Client_SNS", "sns", feedType + "3", TotalAnalytics.eType.All);
				break;
		}
	}
}
