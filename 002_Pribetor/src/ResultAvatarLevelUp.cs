/*
 * Shows the selected avatar's experience gain on the result screen and saves it. Init must run
 * first: it loads the avatar's status, registering it at its minimum level if it is missing. It
 * then computes the new total experience from the score and mode bonuses and fetches the level
 * tables crossed, then calls InitUI, UpdateAvatar and UpdateUI in that order. UpdateAvatar writes
 * the new level and total to player data at once, before any animation. UpdateUI fills the gauge
 * level by level, running IELevelUp and IESlideReward at each level reached. OnTouch leaves the
 * screen, to rewards or back, stopping any recording first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each gauge fill moves gauge/100 * gaugeSpeed per frame, so every level span takes about
/// 100/gaugeSpeed frames whatever its size: with the default 0.5 a span of 200 moves 1 per frame
/// and takes 200 frames. exp and nowLevelTable hold the gauge's current position as levels are
/// passed, and totalExp is the target where the final partial fill stops. When there is no next
/// level, totalExp is set to the current table's Exp, so the stored total does not go past the last
/// level.
/// </summary>
public class ResultAvatarLevelUp : MonoBehaviour
{
	// 経験値ゲージ
	[SerializeField]
	private Image expGauge;

	// ゲージ速度
	[SerializeField]
	private float gaugeSpeed = 0.5f;

	// アバター名テキスト
	[SerializeField]
	private Text nameText;

	// アバター名テキストの縁取り
	[SerializeField]
	private Outline nameOutline;

	// アバターレベルテキスト
	[SerializeField]
	private Text levelText;

	// レベルテキストの縁取り
	[SerializeField]
	private Outline levelOutline;

	// スコアテキスト
	[SerializeField]
	private Text scoreText;

	// スコアテキストの縁取り
	[SerializeField]
	private Outline scoreOutline;

	// レベルアップエフェクトイメージ
	[SerializeField]
	private Image levelUpImage;

	// アバター成長演出アニメーター
	[SerializeField]
	private Animator avatarGrowthAnimator;

	// アバターイメージ
	[SerializeField]
	private Image avatarImage;

	// スキル報酬オブジェクト
	[SerializeField]
	private GameObject slideRewardObject;

	// スキル報酬アニメーター
	[SerializeField]
	private Animator slideRewardAnimator;

	// スキル報酬スキル画像
	[SerializeField]
	private Image slideRewardImage;

	// スキル報酬レベルテキスト
	[SerializeField]
	private Text slideRewardLevelText;

	// スキル報酬テキスト
	[SerializeField]
	private Text slideRewardText;

	// アバター状態
	private PlayerData.AvatarStatus avatarStatus;
	// アバター経験値レベルマスター
	private AvatarLevelTableMaster levelMaster;
	// アバターマスター
	private AvatarMaster avatarMaster;
	// アバター
	private AvatarMaster.Avatar avatar;
	// 今の状態
	private AvatarLevelTableMaster.AvatarLevelTable nowLevelTable;
	// 次の状態
	private AvatarLevelTableMaster.AvatarLevelTable nextLevelTable;
	// レベルアップリスト
	private List<AvatarLevelTableMaster.AvatarLevelTable> levelUpTableList;
	// 経験値
	private int exp;
	// 今回の獲得分を加えた合計経験値
	private int totalExp;
	// アバターレベル
	private int level;
	// スコア
	private int score;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// プレイヤーデータからアバター状態を取得
		this.avatarStatus = PlayerData.GetAvatarStatus(PlayerData.GetSelectAvatarId());
		// アバター経験値レベルマスターData取得
		this.levelMaster = AssetBundleResouces.GetAvatarLevelTableMaster();
		// アバターマスター取得
		this.avatarMaster = AvatarManager.GetAvatarMaster();
		// アバターID指定して、アバターデータ取得
		this.avatar = this.avatarMaster.GetAvatar(PlayerData.GetSelectAvatarId());

		// 状態がなければここに来る
		if (this.avatarStatus == null)
		{
			// アバター状態を作る
			PlayerData.RegisterAvatar(this.avatar.AvatarId, this.avatar.MinLevel, 0, true);
			// アバター状態をプレイヤーデータから引っ張ってくる
			this.avatarStatus = PlayerData.GetAvatarStatus(PlayerData.GetSelectAvatarId());
		}

		// 現在のレベルテーブル取得
		this.nowLevelTable = this.levelMaster.GetAvatarLevelTableData(this.avatar.AvatarLevelTableId, this.avatarStatus.Level);
		// 次のレベルテーブル取得
		this.nextLevelTable = this.levelMaster.GetAvatarLevelTableData(this.avatar.AvatarLevelTableId, this.avatarStatus.Level + 1);
		// 経験値 = アバターの経験値
		this.exp = this.avatarStatus.Exp;
		// 合計経験値 = アバターの経験値 + スコア / 基本スコア
		this.totalExp = this.avatarStatus.Exp + GameInfomationManager.GetScore() / this.nowLevelTable.ScoreValue;

		// ゲームモードを引っ張ってきて
		switch (GameInfomationManager.GameMode)
		{
			// Before any bonus, totalExp is the stored exp plus score / ScoreValue in integer
			// division, e.g. 120 + 5050/100 = 170. In album mode a cleared run then adds a flat
			// bonus by difficulty (EASY 100, NORMAL 200, HARD 300, EXPERT 500), so a cleared HARD
			// run gives 470.
			case PlayerData.eGameMode.ALBUM:
				// ゲームレベルの処理
				switch (GameInfomationManager.GameLevel)
				{
					// EZ
					case PlayerData.eGameLevel.EASY:
						// 全部クリアしている場合は＋１００
						this.totalExp = GameInfomationManager.GameClear ? this.totalExp + 100 : this.totalExp;
						break;
					// NOM
					case PlayerData.eGameLevel.NORMAL:
						// 全部クリアしている場合は＋２００
						this.totalExp = GameInfomationManager.GameClear ? this.totalExp + 200 : this.totalExp;
						break;
					// HRD
					case PlayerData.eGameLevel.HARD:
						// 全部クリアしている場合は＋３００
						this.totalExp = GameInfomationManager.GameClear ? this.totalExp + 300 : this.totalExp;
						break;
					// EXT
					case PlayerData.eGameLevel.EXPERT:
						// 全部クリアしている場合は＋５００
						this.totalExp = GameInfomationManager.GameClear ? this.totalExp + 500 : this.totalExp;
						break;
					// SPC
					case PlayerData.eGameLevel.ENDLESS:
						// ラウンド数* 500を足す
						this.totalExp += 500 * GameInfomationManager.RoundNum;
						// ENDLESS ignores GameClear and adds 500 per round, e.g. 3 rounds add
						// 1500.
						break;
				}
				// A game level not listed above leaves totalExp without a bonus.
				break;
			// シングルスキン
			case PlayerData.eGameMode.SINGLE_SKIN:
				// Single-skin play adds 10 per round, e.g. 4 rounds add 40; other game modes get
				// no bonus, as the switch has no default.
				this.totalExp += 10 * GameInfomationManager.RoundNum;
				break;
		}

		// 次のレベルテーブルが無かったら
		if (this.nextLevelTable == null)
		{
			// 合計経験値は、現在のレベルテーブルの経験値と同じ
			this.totalExp = this.nowLevelTable.Exp;
		}

		// アバターレベルを取ってくる
		this.level = this.avatarStatus.Level;
		// アバター経験値レベルマスター次のレベル取得
		this.levelUpTableList = this.levelMaster.GetNextAvatarLevelTableList(this.avatar.AvatarLevelTableId, this.avatarStatus.Level, this.totalExp);
		// スコアを取ってくる
		this.score = this.nowLevelTable.ScoreValue;

		// UIの初期化
		this.InitUI();
		// アバターの更新
		this.UpdateAvatar();
		// UIの更新
		this.UpdateUI();
	}

	/// <summary>
	/// UIの初期化
	/// </summary>
	private void InitUI()
	{
		// The object is activated before anything else, since UpdateUI later starts a coroutine on
		// it and Unity cannot start coroutines on an inactive GameObject. The gauge then shows exp
		// within the current level span, e.g. exp 150 with levels at 100 and 200 gives 0.5.
		this.gameObject.SetActive(true);
		// 現在の経験値と今の位置
		float exp = this.exp - this.nowLevelTable.Exp;
		// 次のレベルと今の経験値位置の差分（これがゲージの最大値になる）
		float gauge = (this.nextLevelTable == null) ? exp : this.nextLevelTable.Exp - this.nowLevelTable.Exp;
		// ゲージを更新
		this.expGauge.fillAmount = exp / gauge;
		// アバター名
		this.nameText.text = this.avatar.DisplayName;
		// アバター縁取りを消す
		this.nameOutline.enabled = false;
		// レベルをレベルテキストに
		this.levelText.text = "Lv." + this.level;
		// レベルテキスト縁取りを消す
		this.levelOutline.enabled = false;
		// スコアをスコアテキストに
		this.scoreText.text = "Base Score: " + this.nowLevelTable.ScoreValue;
		// スコアテキストの縁取りを消す
		this.scoreOutline.enabled = false;
		// レベルアップのエフェクト画像を消す
		this.levelUpImage.enabled = false;
		// スキル報酬オブジェクトを消す
		this.slideRewardObject.SetActive(false);

		// アバター画像
		this.avatarImage.sprite = AssetBundlePackageResouces.Avatar.GetAvatarSprite(PlayerData.GetSelectAvatarId(), "Avatar_" + avatar.AvatarName + "_L", AssetBundleAvatar.eAtlasType.Full);
	}

	/// <summary>
	/// UIの更新
	/// </summary>
	private void UpdateUI()
	{
		// UI更新のコルーチンを開始
		this.StartCoroutine(this.IEUpdateUI());
	}

	/// <summary>
	/// UIを更新するコルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator IEUpdateUI()
	{
		// ちょっと待つ
		yield return new WaitForSeconds(0.5f);

		// レベルアップ処理中
		if (this.levelUpTableList.Count > 0)
		{

			// レベルアップするテーブルごとに処理
			foreach (AvatarLevelTableMaster.AvatarLevelTable level in this.levelUpTableList)
			{
				// 現在の経験値から現在のレベルの経験値を引いた値
				float exp = this.exp - this.nowLevelTable.Exp;
				// 上レベルの経験値から現在のレベルの経験値を引いた値
				float gauge = level.Exp - this.nowLevelTable.Exp;
				// 合計
				float totalExp = gauge;
				// ゲージスピード
				float gaugeSpeed = (gauge / 100) * this.gaugeSpeed;

				// ゲージが合計に達したらループから抜ける
				while (exp < totalExp)
				{
					// ゲージ更新
					this.expGauge.fillAmount = exp / gauge;
					// ゲージを進める
					exp = (exp + gaugeSpeed) > totalExp ? totalExp : exp + gaugeSpeed;
					// ちょっと待つ
					yield return null;
				};

				// 最後までいたら
				yield return this.StartCoroutine(this.IELevelUp(level));  // レベルアップ時の処理へ

				// 今回経験値更新
				this.nowLevelTable = level;
				// 経験値をnowのレベルテーブル位置に設定
				this.exp = this.nowLevelTable.Exp;

				// ちょっと待つ
				yield return new WaitForSeconds(0.5f);
			}

			// 次のレベルテーブルを探して、なければnullにしておく
			this.nextLevelTable = this.levelMaster.GetAvatarLevelTableData(this.avatar.AvatarLevelTableId, this.nowLevelTable.Level + 1);
		}

		// 次のレベルテーブルがある場合は処理する
		if (this.nextLevelTable != null)
		{

			// 現在のレベル内の経験値を取ってくる
			float exp = this.exp - this.nowLevelTable.Exp;
			// ゲージの最大値取得
			float gauge = this.nextLevelTable == null ? exp : this.nextLevelTable.Exp - this.nowLevelTable.Exp;
			// 総合的経験値を設定
			float totalExp = this.totalExp - this.nowLevelTable.Exp;

			// ゲージスピード
			float gaugeSpeed = (gauge / 100) * this.gaugeSpeed;

			// ゲージが合計経験値に達するまでループ
			while (exp < totalExp)
			{
				// ゲージ更新
				this.expGauge.fillAmount = exp / gauge;
				// ゲージを進める
				exp = (exp + gaugeSpeed) > totalExp ? totalExp : exp + gaugeSpeed;

				// ちょっと待つ
				yield return null;
			};
		}
	}

	/// <summary>
	/// 引数のレベルに達した時の処理（レベルアップ処理の下請け）
	/// 	</summary>
	/// <param name="nextLevelTable">
	/// 次のレベル。
	/// </param>
	/// <returns> コルーチン </returns>
	private IEnumerator IELevelUp(AvatarLevelTableMaster.AvatarLevelTable nextLevelTable)
	{

		// 渡されたレベルが最後ならゲージ満タン、そうでなければ最初から
		this.expGauge.fillAmount = this.levelMaster.IsLast(this.avatar.AvatarLevelTableId, nextLevelTable.Level) ? 1.0f : 0.0f;
		// アバター名テキストの縁取りをオンにする
		this.nameOutline.enabled = true;
		// レベルアップ
		this.levelText.text = "Lv." + this.level + " → Lv." + (nextLevelTable.Level);
		// レベルアップテキストの縁取りを表示
		this.levelOutline.enabled = true;
		// スコアが変わっていたら
		this.scoreText.text = (this.nowLevelTable.ScoreValue != nextLevelTable.ScoreValue) ? "Score " + this.score + " → " + nextLevelTable.ScoreValue
			: this.scoreText.text;
		// スコアの縁取りを表示
		this.scoreOutline.enabled = true;
		// エフェクトを表示
		this.levelUpImage.enabled = true;
		// アニメーター
		this.avatarGrowthAnimator.Play("Avatargrowth_levelup");
		// レベルアップ
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.LevelUp);

		// レベルアップの時にスキル報酬を表示する
		yield return this.StartCoroutine(this.IESlideReward(this.nowLevelTable.SkillId1, nextLevelTable.SkillId1));
		// SkillId2 is checked only after the first slide ends, so two changed skills slide in one
		// after the other. IEUpdateUI yields on this coroutine and assigns nowLevelTable only
		// afterwards, so these comparisons are against the level being left.
		yield return this.StartCoroutine(this.IESlideReward(this.nowLevelTable.SkillId2, nextLevelTable.SkillId2));
	}

	/// <summary>
	/// スキルが変わった時に、スキル報酬をスライド表示する
	/// </summary>
	/// <param name="nowSkillId">現在のスキルID</param>
	/// <param name="nextSkillId">次のスキルID</param>
	/// <returns>コルーチン</returns>
	private IEnumerator IESlideReward(int nowSkillId, int nextSkillId)
	{

		// Equal ids mean the skill did not change at this level, so nothing is shown and the
		// coroutine ends at once.
		if (nowSkillId != nextSkillId)
		{ // 違うスキルならスライドしてくる
			this.slideRewardObject.SetActive(true);
			var skill = SkillManager.GetSkill(nextSkillId);
			// A current id of 0 is treated as having no skill yet, so the reward reads as an
			// unlock rather than a level-up.
			if (nowSkillId == 0)
			{
				this.slideRewardLevelText.text = "SKILL UNLOCK";
				this.slideRewardText.text = LocalizeManager.ReplaceIdText("SKILL_UNLOCK", "[SKILL_NAME]", skill.SkillName);
			}
			else
			{
				this.slideRewardLevelText.text = "SKILL LEVEL UP";
				this.slideRewardText.text = LocalizeManager.ReplaceIdText("SKILL_LEVEL_UP", "[SKILL_NAME]", skill.SkillName);
			}

			// The icon name is built from the skill type's integer value, e.g. type 3 gives
			// IMG_Common_SkillIcon_on_3.
			var imageName = string.Format("IMG_Common_SkillIcon_on_{0}", (int)skill.Type);
			this.slideRewardImage.sprite = AtlasCache.GetAtlasSprite(Global.iconSkillPath, imageName, AtlasCache.eType.Result);

			// The wait uses the length of whatever state layer 0 is in at this moment, so the
			// reward stays visible for that long before it is hidden.
			var state = this.slideRewardAnimator.GetCurrentAnimatorStateInfo(0);
			yield return new WaitForSeconds(state.length);

			// The reward is hidden again, so a later skill or level activates it from an inactive
			// state.
			this.slideRewardObject.SetActive(false);
		}
	}

	/// <summary>
	/// アバターの更新
	/// </summary>
	private void UpdateAvatar()
	{
		// 経験値レベルテーブルのリストが０なら
		if (this.levelUpTableList.Count == 0)
		{
			// アバターを上書きして終了
			PlayerData.RegisterAvatar(PlayerData.GetSelectAvatarId(), this.avatarStatus.Level, this.totalExp, this.avatarStatus.IsNew);
		}
		// どっか経験値テーブルがある場合は
		else
		{
			// その地点の経験値テーブルを取る
			var lastLevelUpTable = this.levelUpTableList[this.levelUpTableList.Count - 1];

			// 指定したレベルまで上げて終了
			PlayerData.RegisterAvatar(PlayerData.GetSelectAvatarId(), lastLevelUpTable.Level, this.totalExp, this.avatarStatus.IsNew);

			// レベルテーブルの中にルミを持っていたら
			if (lastLevelUpTable.Lumi > 0)
			{
				// プレイヤーデータを引っ張ってきて
				StatisticsDataAccess playerData = GameInfomationManager.GetStatisticsDataAccess();
				// 総ルミを１０で割ったあまりと、レベルテーブルのルミを足して、その結果が１０以上なら
				if ((playerData.GetAllLumi() % 10 + lastLevelUpTable.Lumi) >= 10)
				{
					// ルミアナリティクス送信
					int lumi = playerData.GetAllLumi() + lastLevelUpTable.Lumi;
					// This rounds the new lumi total down to a multiple of 10, e.g. 37 owned plus
					// 5 gives 42, sent as 40. The check above passes only when adding crosses a
					// multiple of 10: 37 % 10 = 7, and 7 + 5 = 12 ≥ 10.
					int amari = lumi % 10;
					lumi -= amari;
					TotalAnalytics.CustomEvent("UT_Own_Lumi", "lumi", "Lumi_" + lumi, TotalAnalytics.eType.Unity);
				}
			}
		}
		// Achievements are checked in both branches, after the new level and total are stored.
		AchievementManager.CheckAvatarLevelAchievement();
	}

	/// <summary>
	/// リザルト画面へのタッチ
	/// </summary>
	public void OnTouch()
	{
		// タッチできないようにする
		OutGameScene.ShowBarrier();

		// ポジティブ音を鳴らす
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);

		// A non-empty list of last achieved ids sends the player to the reward scene first.
		// Otherwise the screen returns directly, or stops recording first when recording is on; in
		// FullOn the face-cam session is ended a frame before recording stops.
		if (AchievementManager.GetLastAchivedIdList().Count > 0)
		{
			// 最後の実績IDリストのカウントが増えていたら
			// リワードシーンに遷移
			SceneChanger.ChangeScene(SceneChanger.eScene.REWARD);
		}
		else
		{
			// 録画モードを確認
			if (PlayerData.GetRecordingType() == PlayerData.eRecordingType.Off)
			{
				// 戻る
				SceneChanger.BackFromGame();
			}
			else
			{
				// 録画を終了する
				this.StartCoroutine(this.IEStopRecording());
			}
		}
	}

	/// <summary>
	/// 録画を停止する
	/// </summary>
	/// <returns></returns>
	private IEnumerator IEStopRecording()
	{
		// フルオンの場合は
		if (PlayerData.GetRecordingType() == PlayerData.eRecordingType.FullOn)
		{
			// AR停止
			Everyplay.FaceCamStopSession();
			// 次のフレームを待つ
			yield return null;
		}
		// レコーディングを止める
		Everyplay.StopRecording();
		// 戻る
		SceneChanger.BackFromGame();
	}
}
