/*
 * Holds the score and state of one game session in static fields, from the start of a game through
 * scoring to its end, and records the result. StartGame resets the shared OneGameScore, the
 * statistics, the round and the combo counter. StartOrNextSkin must run before any Add* scoring
 * call, because those calls write into the score detail at currentSkinIdx, which starts at -1.
 * EndGame does its work once per game: outside trial mode it works out the lumi, saves the newest
 * games to file and cloud, updates statistics, submits leaderboards and sends analytics. Serialize
 * and Deserialize copy the session into and out of a resume record.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Pribetor.CloudOnce;

public static class GameInfomationManager
{
	/// <summary>
	/// maxScore caps basicScore and basicBounus in AddScore, and maxRound caps IncrementRoundNum.
	/// Neither limit applies to the value each call returns.
	/// </summary>
	public static int maxScore = 999999999;
	public static int maxRound = 99;
	
	public static bool isResume = false;
	/// <summary>
	/// EndGame sets this so that a second call does nothing. CreateNewGame clears it for the next
	/// game.
	/// </summary>
	public static bool isEnded = false;

    private static OneGameScore oneGameScore = new OneGameScore();
    /// <summary>
    /// Indexes oneGameScore.scoreDetailEachSkin. It stays at -1 from CreateNewGame until the first
    /// StartOrNextSkin, so scoring before that has no valid entry.
    /// </summary>
    private static int currentSkinIdx = -1;
    private static ScoreStatistics statistics = new ScoreStatistics();
    private static ScoreParameter scoreParameter = new ScoreParameter();

    private static bool existUnLock = false;

    private static int roundNum = 1;

    /// <summary>
    /// Counts consecutive AddScore calls that cleared 3 or more squares. StartGame resets it, and
    /// so does any call that clears fewer than 3.
    /// </summary>
    private static int countContinuousBonus = 0;

    /// <summary>
    /// The statistics are refreshed before the total lumi is read through GetStatisticsDataAccess,
    /// which is built on the same statistics object. GetSeq raises the persisted game counter on
    /// every call.
    /// </summary>
    private static void CreateNewGame()
    {
        oneGameScore.Reset(GetSeq());
        RefreshStatistics();
		currentSkinIdx = -1;
        scoreParameter.InitializeParameter(PlayerData.GetSelectAvatarId(), GetStatisticsDataAccess().GetAllLumi());
        roundNum = 1;
		isEnded = false;
    }

	/// <summary>
	/// Returns whatever statistics.Refresh reports. It can be called before any game starts.
	/// </summary>
	public static bool Intialize(){
		return RefreshStatistics();
	}

    /// <summary>
    /// ゲーム開始に呼び出して。
    /// </summary>
    public static void StartGame()
    {
        CreateNewGame();
        countContinuousBonus = 0;
        // Only the presence of this key matters, because IsPlayed uses HasKey and not the stored
        // value.
        PlayerPrefs.SetInt(Global.PLAYERPREFS_KEY_PLAYED_GAME, 1);
    }

    public static void AddTimer()
    {
        // Adds one frame's Time.deltaTime, so it must be called exactly once per frame while play
        // time should run.
        oneGameScore.playTime += Time.deltaTime;
    }

    /// <summary>
    /// Stores the clear flag and round count, then, unless the mode is trial, records, saves and
    /// reports the game. Later calls in the same game return at once.
    /// </summary>
    public static void EndGame(bool gameClear = false)
    {
		if(isEnded){
			return;
		}
		isEnded = true;
        oneGameScore.gameClear = gameClear;
        oneGameScore.roundNum = roundNum;

		// A trial game stops here, with only its clear flag and round set. It gets no lumi, save,
		// statistics, leaderboard or analytics.
		if(GameMode == PlayerData.eGameMode.TRIAL) {
			return;
		}
        //実績チェック
        AchievementManager.CheckAchievement(oneGameScore.gameClear, oneGameScore.GetScore());
        //獲得ルミ数
        oneGameScore.lumiInGame =
			AchievementManager.GetGameModeLumi(oneGameScore.PackageId, oneGameScore.GameMode, oneGameScore.GameLevel, oneGameScore.SkinId);
        
        // Saves the history before UpdateStatistics runs, and both run before the cloud step, so a
        // cloud failure cannot stop them.
        MargeAndSave(oneGameScore);

        // update score statistics
        UpdateStatistics(oneGameScore);
        
        // send data to community
        AlletraCloud cloudOnce;

        // Any exception from the cloud singleton or a leaderboard call is swallowed, so
        // achievements, rewards and analytics below still run.
        try
        {
            cloudOnce = SingletonMonoBehaviour<AlletraCloud>.Instance;

            if (cloudOnce.IsInitialized)
            {
                switch (oneGameScore.GameMode){
                    case PlayerData.eGameMode.SINGLE_SKIN:
                        // A single-skin score goes to both the per-package board and the overall
                        // single-skin board. An album score goes only to its package board, and
                        // other modes submit nothing.
                        var singleLeaderboard = cloudOnce.GetLeaderBoard("SingleHighScore_" + oneGameScore.PackageId);
                        cloudOnce.SubmitLeaderBoards(singleLeaderboard.ID, (long)oneGameScore.GetScore());
                        cloudOnce.SubmitLeaderBoards(Pribetor.CloudOnce.Leaderboards.SingleSkinHighScore, (long)oneGameScore.GetScore());
                        break;
                    case PlayerData.eGameMode.ALBUM:
                        var packLeaderboard = cloudOnce.GetLeaderBoard("PackHighScore_" + oneGameScore.PackageId);
                        cloudOnce.SubmitLeaderBoards(packLeaderboard.ID, (long)oneGameScore.GetScore());
                        break;
                }
            }
        }
        catch (Exception)
        {

        }

        AchievementManager.CheckAchievement();
		AchievementManager.DistributeReward();
		
		//AppAnalytics
		if(oneGameScore.GameMode == PlayerData.eGameMode.ALBUM) {
			var analyticsTagGameChallenge = "UT_Game_Challenge_" + oneGameScore.PackageId + "_" + oneGameScore.GameLevel;
			TotalAnalytics.CustomEvent(analyticsTagGameChallenge + "_Clear", "clear", gameClear, TotalAnalytics.eType.Unity);
			TotalAnalytics.CustomEvent(analyticsTagGameChallenge + "_Score", "score", oneGameScore.GetScore(), TotalAnalytics.eType.Unity);
			TotalAnalytics.CustomEvent(analyticsTagGameChallenge + "_Time", "time", (int)GetPlayTimeSpan().TotalSeconds, TotalAnalytics.eType.Unity);
		}
		else if(oneGameScore.GameMode == PlayerData.eGameMode.SINGLE_SKIN) {
			var analyticsTagGameSingle = "UT_Game_Single_" + oneGameScore.SkinId;
			TotalAnalytics.CustomEvent(analyticsTagGameSingle + "_Clear", "clear", gameClear, TotalAnalytics.eType.Unity);
			TotalAnalytics.CustomEvent(analyticsTagGameSingle + "_Score", "score", oneGameScore.GetScore(), TotalAnalytics.eType.Unity);
			TotalAnalytics.CustomEvent(analyticsTagGameSingle + "_Time", "time", (int)GetPlayTimeSpan().TotalSeconds, TotalAnalytics.eType.Unity);
		}
        
        // Sent for every non-trial game, whatever its mode.
        TotalAnalytics.CustomEvent("UT_Game_UseAvatar", "avatar", "Avatar_" + PlayerData.GetSelectAvatarId(), TotalAnalytics.eType.Unity);
    }

    /// <summary>
    /// Each call opens a new score detail and moves the index to it. The first call after
    /// CreateNewGame moves the index from -1 to 0.
    /// </summary>
    public static void StartOrNextSkin()
    {
        oneGameScore.AddNewSkin();
        currentSkinIdx++;
    }

    /// <summary>
    /// These properties read and write oneGameScore directly, so values set before StartGame are
    /// kept only if Reset leaves them untouched.
    /// </summary>
    public static int PackageId{
        get{
            return oneGameScore.PackageId;
        }
        set{
            oneGameScore.PackageId = value;
        }
    }
    public static int SkinId{
        get{
            return oneGameScore.SkinId;
        }
        set{
            oneGameScore.SkinId = value;
        }
    }
    public static PlayerData.eGameMode GameMode{
        get{
            return oneGameScore.GameMode;
        }
        set{
            oneGameScore.GameMode = value;
        }
    }
    public static PlayerData.eGameLevel GameLevel{
        get{
            return oneGameScore.GameLevel;
        }
        set{
            oneGameScore.GameLevel = value;
        }
    }
    public static bool GameClear{
        get{
            return oneGameScore.gameClear;
        }
        set{
            oneGameScore.gameClear = value;
        }
    }
    public static int RoundNum{
        get{
            return roundNum;
        }
        set{
            roundNum = value;
        }
    }

    /// <summary>
    /// True once StartGame has ever run on this device, because the flag is kept in PlayerPrefs.
    /// </summary>
    public static bool IsPlayed(){
        return PlayerPrefs.HasKey(Global.PLAYERPREFS_KEY_PLAYED_GAME);
    }

    /// <summary>
    /// Returns the score won by one clear. Example: with a basic point of 10 and a half-square
    /// point of 5, square=3 and halfsquare=2 give 30+10 plus the combo score. The stored basicScore
    /// is clamped to maxScore, but the returned total is not.
    /// </summary>
    public static int AddScore(int square, int halfsquare)
    {
        int squareAriseScore = square * scoreParameter.GetBasicPoint();

        int halfSquareAriseScore = halfsquare * scoreParameter.GetHalfSquarePoint();

        // Must run exactly once per clear, because it also advances the combo count and updates
        // maxComboCount.
        int ariseComboScore = CalcBounusAndCombo(square);

        int ariseTotalScore = squareAriseScore + halfSquareAriseScore + ariseComboScore;

        GetCurrentScoreDetail().basicScore += squareAriseScore + halfSquareAriseScore;
        if (GetCurrentScoreDetail().basicScore >= maxScore) {
            GetCurrentScoreDetail().basicScore = maxScore;
        }

        // basicBounusCounter counts only the clears whose combo score was above zero.
        if (ariseComboScore > 0) {
            GetCurrentScoreDetail().basicBounus += ariseComboScore;
            if (GetCurrentScoreDetail().basicBounus >= maxScore) {
                GetCurrentScoreDetail().basicBounus = maxScore;
            }
            GetCurrentScoreDetail().basicBounusCounter++;
        }

        // Keeps the largest total that any single call earned in this skin.
        if (GetCurrentScoreDetail().oneWaveMaxScore < ariseTotalScore) {
            GetCurrentScoreDetail().oneWaveMaxScore = ariseTotalScore;
        }

        GetCurrentScoreDetail().clearSquare += square;
        AddSquareClearNumONOneWave(square);

        //ここから演出用
        return ariseTotalScore;
    }

    /// <summary>
    /// Stops at maxRound, so 99 stays at 99.
    /// </summary>
    public static void IncrementRoundNum(){
        if (roundNum < maxRound){
            roundNum += 1;
        }
    }

    #region bonus_types and combo_types

    /// <summary>
    /// Both hold the result of the most recent AddScore call, for the getters below.
    /// </summary>
    private static Bonus.Type currentBonusType = Bonus.Type.None;
    private static Bonus.Combo currentComboType = Bonus.Combo.None;


    /// <summary>
    /// 現在のボーナスタイプゲッター
    /// </summary>
    /// <returns></returns>
    public static Bonus.Type GetCurrentBonusType(){
        return currentBonusType;
    }
    /// <summary>
    /// 現在のコンボタイプゲッター
    /// </summary>
    /// <returns></returns>
    public static Bonus.Combo GetCurrentComboType(){
        return currentComboType;
    }

    /// <summary>
    /// Sets the bonus type from the squares cleared (5 or more is Ultra, 4 is Super, 3 is Bonus,
    /// fewer is None) and the combo type from the run length. Example: clears of 3, 4 and 5 squares
    /// give counts 1, 2 and 3, so the combo goes None, Double, Triple. A 2-square clear next resets
    /// the count to 0 and the combo to None.
    /// </summary>
    private static int CalcBounusAndCombo(int squareNum)
    {
        currentBonusType = Bonus.Type.None;

        if (squareNum >= 5) {
            currentBonusType = Bonus.Type.UltraBonus;
        }
        else if (squareNum >= 4) {
            currentBonusType = Bonus.Type.SuperBonus;
        }
        else if (squareNum >= 3) {
            currentBonusType = Bonus.Type.Bonus;
        }

        if (currentBonusType == Bonus.Type.None) {
            countContinuousBonus = 0;
        }
        else {
            countContinuousBonus++;
            if (GetCurrentScoreDetail().maxComboCount < countContinuousBonus) {
                GetCurrentScoreDetail().maxComboCount = countContinuousBonus;
            }
        }

        if (countContinuousBonus >= 4) {
            currentComboType = Bonus.Combo.QuadrupleBonus;
        }
        else if (countContinuousBonus >= 3) {
            currentComboType = Bonus.Combo.TripleBonus;
        }
        else if (countContinuousBonus >= 2) {
            currentComboType = Bonus.Combo.DoubleBonus;
        }
        else {//1
            currentComboType = Bonus.Combo.None;
        }
        // The two enum values are multiplied in as integers, so the combo score depends on how
        // each enum's members are numbered.
        return squareNum * scoreParameter.GetBasicPoint() * (int)currentBonusType * (int)currentComboType;
    }
    #endregion

    /// <summary>
    /// Zero grids add zero score and do not raise swipeFallCounter.
    /// </summary>
    public static int AddSwipeFall(int gridNum)
    {
        int ariseScore = gridNum * scoreParameter.GetSwipeFallPoint();
        GetCurrentScoreDetail().swipeFall += ariseScore;

        if (gridNum > 0)
        {
            GetCurrentScoreDetail().swipeFallCounter++;
        }

        return ariseScore;
    }

    /// <summary>
    /// Each call adds the fixed all-clear point and counts one more all-clear.
    /// </summary>
    public static int AddAllCrearBounus()
    {
        int ariseScore = scoreParameter.GetAllClearBonusPoint();

        GetCurrentScoreDetail().allCrearBounus += ariseScore;
        GetCurrentScoreDetail().allClearBounusCounter++;

        return ariseScore;
    }

    public static int AddUniColorBounus()
    {
        int ariseScore = scoreParameter.GetUniColorBounusPoint();

        GetCurrentScoreDetail().uniColorBounus += ariseScore;
        GetCurrentScoreDetail().uniColorBounusCounter++;

        return ariseScore;
    }

    /// <summary>
    /// Counts uses per skill id in the current skin's detail. A skill's first use stores 1.
    /// </summary>
    public static void CountUpUsedSkill(int skillId)
    {
        Dictionary<int, int> dict = GetCurrentScoreDetail().useSkillCount;
        if (dict.ContainsKey(skillId))
        {
            int newCount = ++dict[skillId];
            dict[skillId] = newCount;
        }
        else
        {
            dict.Add(skillId, 1);
        }
    }

    /// <summary>
    /// Keeps the largest number of squares cleared by one call.
    /// </summary>
    private static void AddSquareClearNumONOneWave(int squareNum) {
        int numMax= GetCurrentScoreDetail().clearMaxSquareOnOneWave;
        if (numMax < squareNum) {
            GetCurrentScoreDetail().clearMaxSquareOnOneWave = squareNum;
        }
    }

    private static OneGameScore.ScoreDetail GetCurrentScoreDetail()
    {
        // This throws until StartOrNextSkin has run, because currentSkinIdx is -1 after
        // CreateNewGame.
        return oneGameScore.scoreDetailEachSkin[currentSkinIdx];
    }

    public static int GetScore()
    {
        return oneGameScore.GetScore ();
    }

    public static TimeSpan GetPlayTimeSpan()
    {
        return oneGameScore.GetPlayTimeSpan();
    }

    #region 記録

    /// <summary>
    /// Each game gets the next number from the persisted "GameSeq" counter, so the first game is 1.
    /// MargeAndSave sorts the history by this number.
    /// </summary>
    private static int GetSeq()
    {
        int seq = PlayerPrefs.GetInt("GameSeq", 0);
        seq++;
        PlayerPrefs.SetInt("GameSeq", seq);
        return seq;
    }

    /// <summary>
    /// Treats the last detail entry as the skin still in play. Example: 4 entries in a 7-skin level
    /// give 3*100/7 = 42, because integer division truncates. A level with no skins throws
    /// DivideByZeroException.
    /// </summary>
    public static int CurrentClearRate()
    {
        if (oneGameScore.gameClear)
        {
            return 100;
        }
        int clearSkinCount = oneGameScore.scoreDetailEachSkin.Count - 1;
        int allSkinCountInPackage = GetSkinCount(PackageId, GameLevel);
        return Convert.ToInt32(clearSkinCount * 100 / allSkinCountInPackage);
    }

    /// <summary>
    /// A level outside the three listed ones falls back to the hard skin list.
    /// </summary>
    public static int GetSkinCount(int packageId, PlayerData.eGameLevel gameLevel)
    {
        var package = PackageManager.GetPackage(packageId);
        switch (gameLevel)
        {
            case PlayerData.eGameLevel.EASY:
                return package.EasySkinIdList.Count;
            case PlayerData.eGameLevel.NORMAL:
                return package.NormalSkinIdList.Count;
            case PlayerData.eGameLevel.HARD:
                return package.HardSkinIdList.Count;
        }
        return package.HardSkinIdList.Count;
    }

    /// <summary>
    /// Uses the same counting as CurrentClearRate, without the percentage.
    /// </summary>
    public static int CurrentClearSkinNum()
    {
        int allSkinCountInPackage = GetSkinCount(PackageId, GameLevel);
        int clearSkinCount;
        if (oneGameScore.gameClear)
        {
            clearSkinCount = allSkinCountInPackage;
        }
        else
        {
            clearSkinCount = oneGameScore.scoreDetailEachSkin.Count - 1;
        }
        return clearSkinCount;
    }

    #endregion

    #region ルミ

    public static int GetCurrentLumiCount(){
        return oneGameScore.lumiInGame;
    }

    #endregion

    #region セーブ・ロードの部分

    private static IList<OneGameScore> Load() {
        return FileSaver.Load<List<OneGameScore>>(Global.GameLogPath);
    }

    /// <summary>
    /// Sets the cloud variable and pushes to cloud storage only when the file save succeeds. A
    /// failed save returns false with nothing pushed.
    /// </summary>
    private static bool Save(List<OneGameScore> scoreList){
        string cloudSaveData = null;
        if (FileSaver.Save<List<OneGameScore>>(Global.GameLogPath, scoreList, ref cloudSaveData))
        {
            CloudVariables.GameHistory = cloudSaveData;
            SingletonMonoBehaviour<AlletraCloud>.Instance.SaveToClousStorage();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds the finished game to the saved history, keeps the 20 entries with the highest sequence,
    /// then writes the file and pushes its Base64 copy to cloud storage.
    /// </summary>
    private static bool MargeAndSave(OneGameScore score)
    {
        IList<OneGameScore> scoreResults;
        // With no history file yet, the list starts empty and holds only the game just finished.
        if (File.Exists(Global.GameLogPath))
        {
            scoreResults = Load();
        }
        else
        {
            scoreResults = new List<OneGameScore>();
        }
        scoreResults.Add(score);
        List<OneGameScore> scoreResultsToBeSave;

        // Sorts by sequence, newest first, before Take, so the oldest entries are the ones
        // dropped.
        scoreResultsToBeSave =
            scoreResults
            .Select(c => c)
            .OrderByDescending(c => c.sequence)
            .Take(20)//履歴ページ。5項目x4ページ
            .ToList();
        string cloudSaveData = null;
        if (FileSaver.Save<List<OneGameScore>>(Global.GameLogPath, scoreResultsToBeSave, ref cloudSaveData))
        {
            CloudVariables.GameHistory = cloudSaveData;
            SingletonMonoBehaviour<AlletraCloud>.Instance.SaveToClousStorage();
            return true;
        }
        return false;
    }
    #endregion

    #region 統計
    /// <summary>
    /// Created on the first call and reused after that.
    /// </summary>
    private static StatisticsDataAccess statisticsDataAccessObject = null;

    public static StatisticsDataAccess GetStatisticsDataAccess()
    {
        if (statisticsDataAccessObject == null)
        {
            statisticsDataAccessObject = new StatisticsDataAccess(statistics);
        }
        return statisticsDataAccessObject;
    }
    #endregion

    #region 統計情報

    private static bool UpdateStatistics(OneGameScore lastScore)
    {
        return statistics.Update(lastScore);
    }

    private static bool RefreshStatistics()
    {
        return statistics.Refresh();
    }
    #endregion

    #region 再開・中断

    /// <summary>
    /// Hides object.ToString with a static method and writes "null" for a missing part instead of
    /// throwing.
    /// </summary>
    public new static string ToString()
    {
        var strscoreDetailEachSkin =
            oneGameScore != null ? oneGameScore.ToString() : "null";
        var strStatistics =
            statistics != null ? statistics.ToString() : "null";
        return string.Format("GameInfomationManager: skinIdx:{0} {1} {2}",
            currentSkinIdx, strscoreDetailEachSkin, strStatistics);
    }

    /// <summary>
    /// Fills the record passed in and returns that same record.
    /// </summary>
    public static GameManager.ResumeData Serialize(GameManager.ResumeData gameManagerResumeData)
    {
        gameManagerResumeData.oneGameScore = oneGameScore.Serialize();
        gameManagerResumeData.currentSkinIdx = currentSkinIdx;
        gameManagerResumeData.statistics = statistics.Serialize();        
        gameManagerResumeData.existUnLock = existUnLock;
        gameManagerResumeData.roundNum = roundNum;
        return gameManagerResumeData;
    }
    
    /// <summary>
    /// Restores the session values, then shows the restored play time on the Timer in whole
    /// seconds. The Timer singleton must therefore be available.
    /// </summary>
    public static void Deserialize(GameManager.ResumeData gameManagerResumeData)
    {
        oneGameScore.Deserialize(gameManagerResumeData.oneGameScore);
        currentSkinIdx = gameManagerResumeData.currentSkinIdx;
        statistics.Deserialize(gameManagerResumeData.statistics);
        existUnLock = gameManagerResumeData.existUnLock;
        roundNum = gameManagerResumeData.roundNum;
        
        var playTime = GetPlayTimeSpan();
        SingletonMonoBehaviour<Timer>.Instance.DisplayTimer((int)playTime.TotalSeconds);
    }

    /// <summary>
    /// Restores only the score. The skin index, statistics and round keep their current values.
    /// </summary>
    public static void DeserializeOneGameScore(GameManager.ResumeData gameManagerResumeData)
    {
        oneGameScore.Deserialize(gameManagerResumeData.oneGameScore);
    }
    #endregion
}
