/*
 * Fills one ranking row of a popup from a RankingData entry. Init shows a grouped score, either a
 * clear percentage or a round number, player images chosen by game mode, a play time and the
 * player name, and the caller's mode and level decide which widgets appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingPopupParts : MonoBehaviour {
	[SerializeField]
	private Image skinImage;

	[SerializeField]
	private Image avatar;

	[SerializeField]
	private Text score;

	[SerializeField]
	private Text clear;

	[SerializeField]
	private Text round;

	[SerializeField]
	private Text time;

	[SerializeField]
	private Text playerName;

	public void Init(int packageId, PlayerData.eGameMode gameMode, ScoreStatistics.Ranking.RankingData data, PlayerData.eGameLevel gameLevel) {
		string packageName = PackageManager.GetPackage( packageId ).PackageName;

		// The format #,0 groups thousands and still prints 0 for zero, so 1234567 shows as
		// 1,234,567 with a comma separator.
		score.text = string.Format("{0:#,0}", data.score);

		// Only ALBUM and SINGLE_SKIN are handled here; for any other mode the clear, round and
		// image widgets keep whatever state they already had.
		if (gameMode == PlayerData.eGameMode.ALBUM) {
		    if (gameLevel != PlayerData.eGameLevel.ENDLESS) {
		        clear.text = data.clear + "%";
		        clear.gameObject.SetActive(true);
		        round.gameObject.SetActive(false);
		    } else {
		        round.text = data.round.ToString();
		        round.gameObject.SetActive(true);
		        clear.gameObject.SetActive(false);
		    }

            SkinMaster.Skin skin = SkinManager.GetSkin(data.lastSkinId);
            skinImage.sprite = AssetBundlePackageResouces.Skin.GetSprite(skin.Id, "IMG_SkinJacket_" + skin.SkinName + "_on", AssetBundleSkin.eAtlasType.Jacket);
            avatar.sprite = AssetBundlePackageResouces.Avatar.GetAvatarSprite(data.avatarId, "Avatar_Icon_on_" + data.avatarId, AssetBundleAvatar.eAtlasType.Icon);
		} else if (gameMode == PlayerData.eGameMode.SINGLE_SKIN) {
		    round.text = data.round.ToString();
		    round.gameObject.SetActive(true);
		    clear.gameObject.SetActive(false);
			//シングルスキンはスキンが存在しない
			skinImage.sprite = AssetBundlePackageResouces.Avatar.GetAvatarSprite(data.avatarId, "Avatar_Icon_on_" + data.avatarId, AssetBundleAvatar.eAtlasType.Icon);
	        // In single skin rows the avatar icon is placed in the skin image slot, so the
	        // separate avatar image is hidden.
	        avatar.gameObject.SetActive(false);
		}

		// Only the Hours, Minutes and Seconds components are used, each padded to two digits: 1 h
		// 2 min 3 s gives 01:02:03.
		time.text = data.time.Hours.ToString("D2") + ":" + data.time.Minutes.ToString("D2") + ":" + data.time.Seconds.ToString("D2");

		playerName.text = data.name;
	}
}
