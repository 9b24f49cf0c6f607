/*
 * Fills one ranking panel for either an album package or a single skin. Init sets the jacket,
 * titles and logo for the mode, then gathers matching saved entries from the statistics ranking
 * dictionary and adds the default entries from DefaultRankingManager. It sorts all of them by
 * score and writes them into the fixed parts list. The top entry is kept in oneRankingData, and
 * OnSNSClick proceeds only when that entry exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static ScoreStatistics;

public class RankingPopupData : MonoBehaviour {

	[SerializeField]
	private GameObject packObject;
	[SerializeField]
	private GameObject singleObject;

	[SerializeField]
	private Image packageJacket;
	[SerializeField]
	private Image singleJacket;

	[SerializeField]
	private Image logo;
	
	[SerializeField]
	private Text challenge;

	[SerializeField]
	private Text skinTitle;
	[SerializeField]
	private Text musicTitle;
	[SerializeField]
	private Text musicComposer;

	[SerializeField]
	private List<RankingPopupParts> parts;

	/// <summary>
	/// Top-scoring entry from the last Init; stays null when no entry was shown.
	/// </summary>
	private Ranking.RankingData oneRankingData;

	public void Init(PlayerData.eGameMode gameMode = PlayerData.eGameMode.ALBUM, int id = 0, PlayerData.eGameLevel gameLevel = PlayerData.eGameLevel.EASY) {
		// Starts at 1, so a mode other than ALBUM or SINGLE_SKIN still looks up package 1's logo.
		int packageId = 1;
		int skinId = 1;
		PackageMaster.Package package = null;

		// 画面右上部分
		if (gameMode == PlayerData.eGameMode.ALBUM) {
			packageId = id;
			packObject.SetActive(true);
			singleObject.SetActive(false);
			packageJacket.sprite = AssetBundlePackageResouces.GetPreLoadResources(packageId).CoverImage;
			challenge.text = gameLevel.ToString();
			package = PackageManager.GetPackage(packageId);		
		} else if (gameMode == PlayerData.eGameMode.SINGLE_SKIN) {
			skinId = id;
			singleObject.SetActive(true);
			packObject.SetActive(false);
			SkinMaster.Skin skin = SkinManager.GetSkin(skinId);
			singleJacket.sprite = AssetBundlePackageResouces.Skin.GetSprite(skin.Id, "IMG_SkinJacket_" + skin.SkinName + "_on", AssetBundleSkin.eAtlasType.Jacket);
			skinTitle.text = skin.DisplayName;

			// Detail is read as "title/composer": for example, "Song/Writer" gives "♪Song" and
			// "/Writer".
			string[] details = SoundManager.GetSound(skin.BgmId).Detail.Split('/');
			musicTitle.text = "♪" + details[0];
			musicComposer.text = "/" + details[1];
			package = PackageManager.GetPackageBySkinId(skinId);
			// The package id comes from the skin's package when one exists; otherwise it stays 1.
			if (package != null) {
				packageId = package.Id;
			}
		}

		// パックID0対策・Skin0対策
		if (packageId <= 0) {
			// An id of 0 or below becomes 1. This corrected id is used for the logo and the
			// saved-ranking match, while the default rankings below still use the raw id.
			packageId = 1;
		}
		if (skinId <= 0) {
			skinId = 1;
		}

		// ロゴ画像をセットする
		if (package != null && package.ParentId > 0) {
			// A package with a parent shows the parent's logo instead of its own.
			logo.sprite = AssetBundlePackageResouces.GetPreLoadResources(package.ParentId).LogoImage;
		} else { 
			logo.sprite = AssetBundlePackageResouces.GetPreLoadResources(packageId).LogoImage;
		}
	
		// 保存されているランキングデータから、パックＩＤとスキンＩＤで該当データを集める
		Dictionary<PackageDetailKey, Ranking> dict = GameInfomationManager.GetStatisticsDataAccess().GetRankingDictionary();
		List<Ranking.RankingData> rankingList = new List<Ranking.RankingData>();
		// ALBUM entries must match both package and level, while SINGLE_SKIN entries match the
		// skin only and ignore the level.
		foreach (var entry in dict) {

			// ゲームモードの判定
			if (entry.Value.gameMode == gameMode) {
				// ゲームモードが一致したら判定を行う
				if ((gameMode == PlayerData.eGameMode.ALBUM && entry.Value.packageId == packageId && entry.Value.gameLevel == gameLevel) || (gameMode == PlayerData.eGameMode.SINGLE_SKIN && entry.Value.skinId == skinId)) {
					// 一致した
					rankingList.AddRange(entry.Value.dataList);				
				}
			}		
		}
		
		// デフォルトのランキング情報をランキングリストに収める
		List<DefaultRankingMaster.DefultRankingData> defultDataList = DefaultRankingManager.GetDefaultRankingData(id, gameMode, gameLevel);
		// Defaults are merged into the same list, so they rank alongside saved scores.
		for (int i = 0; i < defultDataList.Count; i++) {
			var rankingData = new Ranking.RankingData(defultDataList[i].Score, defultDataList[i].Clear, defultDataList[i].Round, defultDataList[i].Timespan, defultDataList[i].AvatarId, defultDataList[i].PlayerName, defultDataList[i].SkinId);
			rankingList.Add(rankingData);
		}

		// ランキングをソートする
		rankingList.Sort((x, y) => y.score - x.score);

		// 探した情報を埋め込む
		for (int i = 0; i < parts.Count; i++) {

			// The list is sorted highest score first (500, 900, 700 become 900, 700, 500). With 3
			// entries and 5 parts, parts 3 and 4 are hidden.
			if (rankingList.Count <= i) {
				// ゲームビューのランキングの数と、こちらが探したランキングの数があわないときは、
				// ゲームビューのランキングのパーツを非表示にする。
				parts[i].gameObject.SetActive(false);
			} else {
				// ゲームビューのランキングの情報を探したランキング情報が一致した場合は、
				// 探したランキング情報をゲームビューのランキングのパーツにセットする
				parts[i].Init(packageId, gameMode, rankingList[i], gameLevel);
				if (i == 0) {
					oneRankingData = rankingList[i];
				}
			}
		}
	}

	/// <summary>
	/// SNSの画像を生成してSNSのアプリ開く
	/// </summary>
	/// <param name="type">SNSの判別</param>
	public void OnSNSClick(int type) {
		// oneRankingData is set only when at least one part received an entry.
		if (oneRankingData == null) {//ランキング情報がなかった場合はSNSを開かない。
			return;
		}

		// サウンド
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);

		// SNS表示
		SocialManager.Instance.OnClickFeedImage(type);

		// Analytics送信
		switch ((SocialManager.Type)type) {
		// Each of the two named SocialManager types sends its own label, and any other type value
		// falls to the default label.
		case SocialManager.Type.Facebook:
			TotalAnalytics.CustomEvent("UT_Client_SNS", "sns", "SNS_41", TotalAnalytics.eType.All);
			break;
		case SocialManager.Type.Twitter:
			TotalAnalytics.CustomEvent("UT_Client_SNS", "sns", "SNS_42", TotalAnalytics.eType.All);
			break;
		default:
			TotalAnalytics.CustomEvent("UT_Client_SNS", "sns", "SNS_43", TotalAnalytics.eType.All);
			break;
		}
	}
}
