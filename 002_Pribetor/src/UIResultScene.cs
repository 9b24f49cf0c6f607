/*
 * Runs the result screen shown after a game. Start picks the level label, the solo or endless
 * panel, and the package cover and logo, then plays the clear sound. It also switches between the
 * trial layout (album button with price) and the normal layout (stars and hi score). Update starts
 * the result BGM once the previous BGM stops. A tap either returns from the game in trial mode or
 * opens the avatar level-up panel. The recording handlers stop the Everyplay capture and replay
 * it, pausing game audio until the replay closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIResultScene : MonoBehaviour, IUIScene
{
	[SerializeField]
	private FadeCanvas fadeCanvas;

	[SerializeField]
	private GameObject gameLevelEasy;

	[SerializeField]
	private GameObject gameLevelNormal;

	[SerializeField]
	private GameObject gameLevelHard;

	[SerializeField]
	private GameObject gameLevelEndless;

	[SerializeField]
	private GameObject soloCharengeObject;

	[SerializeField]
	private GameObject endlessObject;

	[SerializeField]
	private Image backImage;

	[SerializeField]
	private Image logoImage;

	[SerializeField]
	private ResultAvatarLevelUp avatarLevelUp;

	[SerializeField]
	private GameObject recordingObject;

	[SerializeField]
	private GameObject starObject;

	[SerializeField]
	private GameObject albumInfoButton;

	[SerializeField]
	private Text albumPriceText;

    [SerializeField]
    private GameObject hiScore;

	private bool isBgmReady;

	/// <summary>
	/// Maps each level to its label object; VisibleLevelText indexes it directly, so a level with
	/// no entry throws KeyNotFoundException.
	/// </summary>
	private IDictionary<PlayerData.eGameLevel, GameObject> dicLevelToGameObject;

	private readonly string priceLocalizeText = "PICK_UP_ALBUM_PRICE1";

	private void Awake()
	{
		dicLevelToGameObject = new Dictionary<PlayerData.eGameLevel, GameObject>();
		dicLevelToGameObject.Add(PlayerData.eGameLevel.EASY, gameLevelEasy);
		dicLevelToGameObject.Add(PlayerData.eGameLevel.NORMAL, gameLevelNormal);
		dicLevelToGameObject.Add(PlayerData.eGameLevel.HARD, gameLevelHard);
		dicLevelToGameObject.Add(PlayerData.eGameLevel.ENDLESS, gameLevelEndless);
	}

	private void Start()
	{
		// The recording indicator is shown for every recording type except Off.
		recordingObject.SetActive(PlayerData.eRecordingType.Off != PlayerData.GetRecordingType());
		VisibleLevelText(GameInfomationManager.GameLevel);
		VisibleModeObject(GameInfomationManager.GameLevel);
		VisiblePckageInfo(GameInfomationManager.PackageId);
		avatarLevelUp.gameObject.SetActive(false);
		PlaySoundManager.SetAndroidLowLatency(true);
		PlaySoundManager.OutGameSetCue();
		PlaySoundManager.SetVolum();
		if(GameInfomationManager.GameClear)
        {
			PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Congratulation);
		}
		// Trial play hides the stars and hi score and shows the album button. Its text is the
		// localized price label, a colon, and the store price of the package's pack-discount
		// purchase.
		if (GameInfomationManager.GameMode == PlayerData.eGameMode.TRIAL)
		{
			starObject.SetActive(false);
			albumInfoButton.SetActive(true);
            hiScore.SetActive(false);
			PurchaseMaster.Purchase purchaseType = PurchaseManager.GetPurchaseType(GameInfomationManager.PackageId, PurchaseMaster.Purchase.eType.PackDiscount);
			albumPriceText.text = LocalizeManager.Text(priceLocalizeText) + ":";
			albumPriceText.text += SingletonMonoBehaviour<PurchaseManager>.Instance.GetProductPrice(purchaseType.PurchaseAndroidId);
		}
		else
		{
			starObject.SetActive(true);
			albumInfoButton.SetActive(false);
            hiScore.SetActive(true);
        }
	}

	private void VisiblePckageInfo(int packageId)
	{
		backImage.sprite = AssetBundlePackageResouces.GetPreLoadResources(packageId).CoverImage;
		SetLogoImage(packageId);
	}

	private void SetLogoImage(int packageId)
	{
		logoImage.sprite = AssetBundlePackageResouces.GetPreLoadResources(packageId).LogoImage;
	}

	private void VisibleLevelText(PlayerData.eGameLevel level)
	{
		foreach (KeyValuePair<PlayerData.eGameLevel, GameObject> item in dicLevelToGameObject)
		{
			item.Value.SetActive(false);
		}
		// All labels are hidden first, so only the played level's label stays visible.
		dicLevelToGameObject[level].SetActive(true);
		// In single-skin and trial modes, the first child Text of the label is overwritten with
		// the played skin's display name.
		if (GameInfomationManager.GameMode == PlayerData.eGameMode.SINGLE_SKIN || GameInfomationManager.GameMode == PlayerData.eGameMode.TRIAL)
		{
			Text levelText = dicLevelToGameObject[level].GetComponentInChildren<Text>();
			levelText.text = SkinManager.GetSkin(GameInfomationManager.SkinId).DisplayName;
		}
	}

	private void VisibleModeObject(PlayerData.eGameLevel level)
	{
		if (level == PlayerData.eGameLevel.ENDLESS)
		{
			endlessObject.SetActive(true);
			soloCharengeObject.SetActive(false);
		}
		else
		{
			soloCharengeObject.SetActive(true);
			endlessObject.SetActive(false);
		}
	}

	public void OnClickAlbumInfo()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		PopupMenuLoader.LoadPackagePopup(GameInfomationManager.PackageId);
	}

	public void OnTouch()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		// Trial play leaves the result screen straight back from the game; other modes first open
		// the avatar level-up panel.
		if (GameInfomationManager.GameMode == PlayerData.eGameMode.TRIAL)
		{
			OutGameScene.ShowBarrier();
			SceneChanger.BackFromGame();
		}
		else
		{
			avatarLevelUp.gameObject.SetActive(true);
			avatarLevelUp.Init();
		}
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
		// Tags the recording with player name and score. For FullOn, it stops the face-camera
		// session a frame before stopping capture. It replays the last recording one frame after
		// stopping, and game audio stays paused until Everyplay reports the replay closed.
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
		// Unsubscribing here means each replay close resumes audio once.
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
		// The duration is read before the fade starts, and the scene is removed and the barrier
		// hidden only after waiting that long.
		float t = fadeCanvas.FadeOutSec;
		fadeCanvas.StartFadeOut();
		yield return new WaitForSeconds(t);
		OutGameScene.DeleteSceneBySceneName(base.gameObject.GetComponent<AddSceneTool>().GetSceneName());
		OutGameScene.HideBarrier();
	}

	private void Update()
	{
		// The result BGM starts on the first frame the previous BGM reports Stop, and isBgmReady
		// keeps it from restarting when it stops later.
		if (!isBgmReady && PlaySoundManager.GetBgmStatus() == CriAtomExPlayer.Status.Stop)
		{
			isBgmReady = true;
			PlaySoundManager.PlayBgmByCueId(BgmType.eBgmType.Result);
		}
	}

	public void OnSNSClick(int type)
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		SingletonMonoBehaviour<SocialManager>.Instance.OnClickFeedImage(type);

		// Analytics label: Facebook logs SNS_1, Twitter logs SNS_2, and any other type logs SNS_3.
		switch ((SocialManager.Type)type)
        {
			case SocialManager.Type.Facebook:
				TotalAnalytics.CustomEvent("UT_Client_SNS", "sns", "SNS_1", TotalAnalytics.eType.All);
				break;

			case SocialManager.Type.Twitter:
				TotalAnalytics.CustomEvent("UT_Client_SNS", "sns", "SNS_2", TotalAnalytics.eType.All);
				break;

			default:
				TotalAnalytics.CustomEvent("UT_Client_SNS", "sns", "SNS_3", TotalAnalytics.eType.All);
				break;
        }
    }
}
