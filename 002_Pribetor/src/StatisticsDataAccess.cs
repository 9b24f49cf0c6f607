using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Read-only figures over the score statistics: per-key records (a key matches as PackageDetailKey.Equals does,
/// so the skin counts only in SINGLE_SKIN mode, and a skin of -1 matches any skin), totals over all records,
/// and the rankings. A key with no record gives 0.
/// </summary>
public class StatisticsDataAccess
{
	private ScoreStatistics statistics;

	public StatisticsDataAccess(ScoreStatistics statistics)
	{
		this.statistics = statistics;
	}

	private IEnumerable<ScoreStatistics.PackageDetail> Details(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level, int skinId)
	{
		return statistics.GetPackageDetail().Where(p => p.packageId == packageId && p.gameMode == mode && p.gameLevel == level
			&& (mode != PlayerData.eGameMode.SINGLE_SKIN || skinId == -1 || p.skinId == skinId));
	}

	private IEnumerable<ScoreStatistics.PackageDetail> Details(PlayerData.eGameMode mode)
	{
		return statistics.GetPackageDetail().Where(p => p.gameMode == mode);
	}

	public int GetAllLumi()
	{
		return statistics.GetAllLumiCount();
	}

	public int GetHiscore(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level, int skinId)
	{
		return Details(packageId, mode, level, skinId).Select(p => p.hiScore).DefaultIfEmpty().Max();
	}

	/// <summary>
	/// The most lumi of one game under the key.
	/// </summary>
	public int GetLumiGameMode(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level, int skinId)
	{
		return Details(packageId, mode, level, skinId).Select(p => p.lumiCount).DefaultIfEmpty().Max();
	}

	public int GetRoundNum(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level, int skinId)
	{
		return Details(packageId, mode, level, skinId).Select(p => p.roundNum).DefaultIfEmpty().Max();
	}

	/// <summary>
	/// Skins cleared in the best game as a whole percentage of the level's skins: 100 once the level was cleared.
	/// </summary>
	public int BestClearRate(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level, int skinId)
	{
		if (Details(packageId, mode, level, skinId).Any(p => p.gameClear))
		{
			return 100;
		}
		return BestClearSkinNo(packageId, mode, level, skinId) * 100 / PackageManager.GetPackageSKilIdListByLevel(packageId, level).Count;
	}

	/// <summary>
	/// Skins cleared in the best game. The skin reached last was not cleared unless the whole level was.
	/// </summary>
	public int BestClearSkinNo(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level, int skinId)
	{
		return Details(packageId, mode, level, skinId).Select(p => p.gameClear ? p.reachSkinNo : Math.Max(p.reachSkinNo - 1, 0)).DefaultIfEmpty().Max();
	}

	public int GetPackageLumi(int packageId)
	{
		return statistics.GetPackageDetail().Where(p => p.packageId == packageId).Sum(p => p.lumiCount);
	}

	/// <summary>
	/// Hi-score under the current game's key.
	/// </summary>
	public int GetCurrentHiscore()
	{
		return GetHiscore(GameInfomationManager.PackageId, GameInfomationManager.GameMode, GameInfomationManager.GameLevel, GameInfomationManager.SkinId);
	}

	public Dictionary<ScoreStatistics.PackageDetailKey, ScoreStatistics.Ranking> GetRankingDictionary()
	{
		return statistics.GetRankingDictionary();
	}

	public TimeSpan GetPlayTimeSpanAll()
	{
		return statistics.GetPackageDetail().Aggregate(TimeSpan.Zero, (sum, p) => sum + p.playTimeSpan);
	}

	public long GetSumScoreAll()
	{
		return statistics.GetPackageDetail().Sum(p => p.sumScore);
	}

	public int GetPlayTimes(PlayerData.eGameMode mode)
	{
		return Details(mode).Sum(p => p.playTimes);
	}

	public long GetClearSquare()
	{
		return statistics.GetPackageDetail().Sum(p => p.clearSquareSum);
	}

	public long GetClearSquareMax()
	{
		return statistics.GetPackageDetail().Select(p => p.clearSquareMax).DefaultIfEmpty().Max();
	}

	public int GetOneWaveMaxScore()
	{
		return statistics.GetPackageDetail().Select(p => p.oneWaveMaxScore).DefaultIfEmpty().Max();
	}

	public long GetAllClearBounusCount()
	{
		return statistics.GetPackageDetail().Sum(p => p.allCrearBounusCounter);
	}

	public long GetUniColorBounusCount()
	{
		return statistics.GetPackageDetail().Sum(p => p.uniColorBounusCounter);
	}

	public long GetUseSkillCount()
	{
		return statistics.GetPackageDetail().Sum(p => p.useSkillCount.Values.Sum(c => (long)c));
	}

	/// <summary>
	/// Hi-score over all album games.
	/// </summary>
	public int GetSoloChallengeHighScore()
	{
		return Details(PlayerData.eGameMode.ALBUM).Select(p => p.hiScore).DefaultIfEmpty().Max();
	}

	public int GetSingleSkinHighScore()
	{
		return Details(PlayerData.eGameMode.SINGLE_SKIN).Select(p => p.hiScore).DefaultIfEmpty().Max();
	}

	public int GetSoloChallengePlayTimes()
	{
		return GetPlayTimes(PlayerData.eGameMode.ALBUM);
	}

	public int GetSingleSkinPlayTimes()
	{
		return GetPlayTimes(PlayerData.eGameMode.SINGLE_SKIN);
	}

	/// <summary>
	/// Title of the skin played most in single-skin mode (album games are not kept per skin); empty when none was.
	/// </summary>
	public string GetMostPlayTimesSkinTitle()
	{
		var most = Details(PlayerData.eGameMode.SINGLE_SKIN).GroupBy(p => p.skinId)
			.OrderByDescending(g => g.Sum(p => p.playTimes)).FirstOrDefault();
		return most == null ? string.Empty : SkinManager.GetSkin(most.Key).DisplayName;
	}

	public int GetMostComboNum()
	{
		return statistics.GetPackageDetail().Select(p => p.comboCountMax).DefaultIfEmpty().Max();
	}

	public int GetPostingMovieCount()
	{
		return statistics.GetPackageDetail().Sum(p => p.postingMovieCount);
	}
}
