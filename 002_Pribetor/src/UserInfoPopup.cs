/*
 * Builds the user statistics popup. Start instantiates one UserInfoLine row per statistic under
 * contents. Each row gets a localization key and a value taken from the statistics data access,
 * SkinManager or AvatarManager. listCount numbers the rows so UserInfoLine can stripe them.
 * OnClose and OnHelp handle the buttons, and OnHelp opens the help popups.
 */
using UnityEngine;

public class UserInfoPopup : MonoBehaviour {
	[SerializeField]
	private GameObject contents;

	[SerializeField]
	private GameObject linePrefab;

	//アクティブなノードの数.
	private int listCount;

	// Use this for initialization
	private void Start () {
		StatisticsDataAccess dataAccess = GameInfomationManager.GetStatisticsDataAccess();

		//リストカウンタ初期化
		this.listCount = 0;

		// CreateHistoryRowView runs, and increments listCount, before the listCount argument is
		// read. So the first row receives 1 and the odd tint, the second receives 2 and the
		// transparent tint, and so on.
		CreateHistoryRowView().SetValue("USERINFO_TOAL_PLAYTIME", dataAccess.GetPlayTimeSpanAll(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_TOAL_GOT_SCORE", dataAccess.GetSumScoreAll() , this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_ALBUM_HIGH__SCORE", dataAccess.GetSoloChallengeHighScore(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_SINGLESKIN_HIGH_SCORE", dataAccess.GetSingleSkinHighScore(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_TOTAL_LUMI", dataAccess.GetAllLumi(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_TOAL_ALBUM_PLAY_COUNT", dataAccess.GetSoloChallengePlayTimes(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_TOLAL_SINGLE_PLAY_COUNT",  dataAccess.GetSingleSkinPlayTimes(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_MOST_PLAY_SKIN", dataAccess.GetMostPlayTimesSkinTitle() , this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_UNCLOK_SKIN_COUNT", SkinManager.GetUnlockSkinCount(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_UNCLOK_AVATAR_COUNT", AvatarManager.HasAvatarNum(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_1WAVE_MOST_DELETE_BLOCK_COUNT", dataAccess.GetClearSquareMax(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_1WAVE_MOST_GOT_SCORE", dataAccess.GetOneWaveMaxScore(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_MAX_COMBO", dataAccess.GetMostComboNum(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_ALL_DELETE_BLOCK_COUNT", dataAccess.GetAllClearBounusCount(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_ALL_SAME_COLOR_BLOCK_COUNT", dataAccess.GetUniColorBounusCount(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_PLAYMOVIE_SHARE_COUNT", dataAccess.GetPostingMovieCount(), this.listCount);
		CreateHistoryRowView().SetValue("USERINFO_USE_SKILL_COUNT", dataAccess.GetUseSkillCount(), this.listCount);
	}

	private UserInfoLine CreateHistoryRowView()
	{
		GameObject go = Instantiate(linePrefab);
		var newNode = go.GetComponent<UserInfoLine>();

		// Passing false keeps the prefab's local transform values instead of preserving its world
		// placement. Position and scale are then reset to zero and one.
		go.transform.SetParent(contents.transform, false);
		go.transform.localPosition = Vector2.zero;
		go.transform.localScale = Vector3.one;
		this.listCount++;

		return newNode;
	}

	public void OnClose()
	{
		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Negative );
		PopupMenuLoader.CloseTopMenu();
	}

	public void OnHelp( int helpId )
	{
		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );
		// The help list popup is opened first and the description popup for helpId is opened after
		// it.
		PopupMenuLoader.LoadOptionHelpListPopup(false, false);

		HelpMaster master = Resources.Load<HelpMaster>("Common/InternalMasterIntl/Popup/HelpMaster");

		PopupMenuLoader.LoadOptionHelpDescriptionPopup( master.GetHelp(helpId), false );
	}
}
