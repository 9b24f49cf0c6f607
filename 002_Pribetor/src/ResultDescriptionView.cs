/*
 * Fills the result screen's description panel from the last game's data when the scene starts.
 * Start first copies package, mode, level and skin into fields, because the high score and lumi
 * lookups key on them. It then sizes the jacket row, loads the result skin sprites and links them
 * to the clear animation, starts that animation, and sets the texts. ENDLESS runs skip the jacket
 * count and the clear animation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 結果画面の説明部分
/// </summary>
public class ResultDescriptionView : MonoBehaviour
{
	// 引き継ぎ
	private int packageId;
	private PlayerData.eGameMode gameMode;
	private PlayerData.eGameLevel gameLevel;
	private int skinId;

	/// <summary>
	/// 達成率テキスト
	/// </summary>
	[SerializeField]
	private Text percentNumberText;
	/// <summary>
	/// ラウンドテキスト
	/// </summary>
	[SerializeField]
	private Text roundNumberText;
	/// <summary>
	/// プレイ時間テキスト
	/// </summary>
	[SerializeField]
	private Text playTimeText;
	/// <summary>
	/// スコアテキスト
	/// </summary>
	[SerializeField]
	private Text scoreText;
	/// <summary>
	/// ハイスコアテキスト
	/// </summary>
	[SerializeField]
	private Text highScoreText;

	/// <summary>
	/// ルミイメージのカウント
	/// </summary>
	[SerializeField]
	private LumiCountStoper lumiCounter;

	/// <summary>
	/// ジャケット数分オブジェクト
	/// </summary>
	[SerializeField]
	private SlideStoper slideStoper;

	/// <summary>
	/// 結果画面のスキン表示
	/// </summary>
	[SerializeField]
	private ResultSkin resultSkin;

	/// <summary>
	/// SetResultSkin runs before SetClearSkinNum so that ResultSkin.SetImage is registered as the
	/// sync callback before the clear coroutine begins calling it.
	/// </summary>
	private void Start()
	{
		// ゲーム情報を取ってくる
		this.SetLastGameInfo();
		// ジャケット数分のスキンを設定
		this.SetSkinNum();
		// 結果画面のスキンの設定
		this.SetResultSkin();
		// スキンの達成情報を設置
		this.SetClearSkinNum();
		// テキストの設定
		this.SetPercentNumber();
		this.SetRoundNumber();
		this.SetPlayTime();
		this.SetScore();
		this.SetHighScore();
		this.SetLumi();
	}

	/// <summary>
	/// ゲーム情報を取ってくる
	/// </summary>
	public void SetLastGameInfo()
	{
		this.packageId = GameInfomationManager.PackageId;
		this.gameMode = GameInfomationManager.GameMode;
		this.gameLevel = GameInfomationManager.GameLevel;
		this.skinId = GameInfomationManager.SkinId;
	}

	/// <summary>
	/// パーセンテージ数値を表示する
	/// </summary>
	public void SetPercentNumber()
	{
		this.percentNumberText.text = GameInfomationManager.CurrentClearRate().ToString();
	}

	/// <summary>
	/// ラウンドテキストを表示する。
	/// </summary>
	public void SetRoundNumber()
	{
		this.roundNumberText.text = GameInfomationManager.RoundNum.ToString();
	}

	/// <summary>
	/// PlayTimeを表示する
	/// </summary>
	public void SetPlayTime()
	{
		// Keeps the first eight characters of the TimeSpan string, e.g. 00:03:25 from
		// 00:03:25.1234567, which is hours:minutes:seconds for spans under a day.
		this.playTimeText.text = GameInfomationManager.GetPlayTimeSpan().ToString().Substring(0, 8);
	}

	/// <summary>
	/// Scoreを表示
	/// </summary>
	public void SetScore()
	{
		this.scoreText.text = GameInfomationManager.GetScore().ToString();
	}

	/// <summary>
	/// HighScoreを表示
	/// </summary>
	public void SetHighScore()
	{
		this.highScoreText.text = GameInfomationManager.GetStatisticsDataAccess().GetHiscore(this.packageId, this.gameMode, this.gameLevel, this.skinId).ToString();
	}

	/// <summary>
	/// ルミ数を表示する
	/// </summary>
	public void SetLumi()
	{
		var lumi = GameInfomationManager.GetStatisticsDataAccess().GetLumiGameMode(this.packageId, this.gameMode, this.gameLevel, this.skinId);
		// The lumi count becomes the position at which LumiCountStoper halts its star animation.
		this.lumiCounter.SetStopLoc(lumi);
	}

	/// <summary>
	/// スキンジャケットの数を表示する
	/// </summary>
	public void SetSkinNum()
	{
		// Endless runs skip the jacket row and leave its objects as they are in the scene.
		if (GameInfomationManager.GameLevel == PlayerData.eGameLevel.ENDLESS) return;

		int skinNum = GameInfomationManager.GetSkinCount(packageId, this.gameLevel);

		this.slideStoper.DisplaySkinObject(skinNum);
	}

	/// <summary>
	/// クリアしたスキンの数を表示する
	/// </summary>
	public void SetClearSkinNum()
	{
		if (GameInfomationManager.GameLevel == PlayerData.eGameLevel.ENDLESS) return;

		var num = GameInfomationManager.CurrentClearSkinNum();

		this.slideStoper.SetClearSkinNum(num);
	}

	/// <summary>
	/// 結果画面のスライドを設定する
	/// </summary>
	public void SetResultSkin()
	{
		// Sprites are loaded for the package's skins at this difficulty. SlideStoper then calls
		// SetImage with 1, 2, … as each cleared jacket animates.
		this.resultSkin.SetSpriteList(packageId, this.gameLevel);
		this.slideStoper.AddSyncEvent(resultSkin.SetImage);
	}
}
