/*
 * Ranking popup that holds RankingPopupData content under contents.
 * PopupMenuLoader.LoadRankingPopup calls Init before Start; if Init has not run by then, Start
 * falls back to ALBUM, id 0, EASY. Its buttons play a sound and then close the popup, open the
 * cloud leaderboards, or open help.
 */
using UnityEngine;

public class RankingPopoup : MonoBehaviour {

	[SerializeField]
	private GameObject rankingPopupDataObject;
    [SerializeField]
    private Transform contents;

	private bool isInit;
    private AlletraCloud alletraCloud;
	
	void Start() {
		if (isInit == false) {
			Init(PlayerData.eGameMode.ALBUM, 0, PlayerData.eGameLevel.EASY);
		}

        if(alletraCloud == null)
        {
            alletraCloud = AlletraCloud.Instance;
        }
	}

	public void Init(PlayerData.eGameMode gameMode = PlayerData.eGameMode.ALBUM, int id = 0, PlayerData.eGameLevel gameLevel = PlayerData.eGameLevel.EASY) {
		isInit = true;
		// Each call adds another data object under contents.
		var data = Create();
		data.Init(gameMode, id, gameLevel);
    }

    private RankingPopupData Create() {
        GameObject dataObject = Instantiate(rankingPopupDataObject);

        RankingPopupData data = dataObject.GetComponent<RankingPopupData>();

		dataObject.transform.SetParent(contents, false);
		dataObject.transform.localPosition = new Vector2(0, 0);
		dataObject.transform.localScale = Vector2.one;
        return data;
    }
	
	/// <summary>
	/// クラウドボタン
	/// </summary>
	public void OnCloud() {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		alletraCloud.ShowLeaderBoards(null);
	}

	/// <summary>
	/// もどる
	/// </summary>
	public void OnBack() {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
		PopupMenuLoader.CloseTopMenu();
	}

	/// <summary>
	/// ヘルプ
	/// </summary>
	public void OnHelp(int helpId) {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		// The help list opens without a back button, then the description is pushed above it, so
		// both stack over this popup.
		PopupMenuLoader.LoadOptionHelpListPopup(false, false);
		HelpMaster helpMaster = Resources.Load<HelpMaster>("Common/InternalMasterIntl/Popup/HelpMaster");
		PopupMenuLoader.LoadOptionHelpDescriptionPopup(helpMaster.GetHelp(helpId), false);
	}
}
