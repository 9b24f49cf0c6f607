/*
 * Keeps per-package play statistics and top-five rankings, and folds each finished game into them.
 * Update builds a PackageDetailKey from the score, then finds or creates the matching
 * PackageDetail and adds the game in: sums accumulate, maximums only rise, and the clear flag
 * stays set once set. It then inserts the result into the Ranking under the same key, may send an
 * analytics event when the total lumi passes a multiple of ten, and finally calls Save. Save
 * writes the shared Statistics object to a file and, on success, to cloud storage, while Refresh
 * reloads it from the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

[Serializable]
public class ScoreStatistics
{
    /// <summary>
    /// Key for the per-package statistics and ranking tables. Its hash packs the fields in decimal
    /// places, the skin only where Equals counts it, e.g. package 3, mode 3, level 2, skin 4 gives
    /// 300000 + 30000 + 2000 + 4 = 332004.
    /// </summary>
    [Serializable]
    public class PackageDetailKey : IEquatable<PackageDetailKey>
    {
        /// <summary>
        /// Fields stay private, so CreateKey is the only way to build a key; equality and hashing
        /// both read these four values.
        /// </summary>
        private int packageId;
        private PlayerData.eGameMode gameMode;
        private PlayerData.eGameLevel gameLevel;
        private int skinId;

        private PackageDetailKey(int packageId, PlayerData.eGameMode gameMode, PlayerData.eGameLevel gameLevel, int skinId)
        {
            this.packageId = packageId;
            this.gameMode = gameMode;
            this.gameLevel = gameLevel;
            this.skinId = skinId;
        }

        public static PackageDetailKey CreateKey(OneGameScore score)
        {
            return new PackageDetailKey(score.PackageId, score.GameMode, score.GameLevel, score.SkinId);
        }

        public static PackageDetailKey CreateKey(int packageId, PlayerData.eGameMode gameMode, PlayerData.eGameLevel gameLevel, int skinId)
        {
            return new PackageDetailKey(packageId, gameMode, gameLevel, skinId);
        }

        public override int GetHashCode()
        {
            // Each field takes its own decimal place, so a field value of ten or more spills into
            // the next field's digit. This only affects hash spreading, because Equals still
            // decides which keys match.
            return packageId * 100000 + (int)gameMode * 10000 + (int)gameLevel * 1000 + (gameMode == PlayerData.eGameMode.SINGLE_SKIN ? skinId : 0);
        }

        public bool Equals(PackageDetailKey other)
        {
            // Outside SINGLE_SKIN mode the skin is ignored, so games played with different skins
            // share one statistics entry and one ranking entry.
            return packageId == other.packageId && gameMode == other.gameMode && gameLevel == other.gameLevel &&
                   (gameMode != PlayerData.eGameMode.SINGLE_SKIN || skinId == other.skinId);
        }

        public override string ToString()
        {
            return string.Format("PackageDetailKey: packageId:{0} mode:{1} level:{2} skinId:{3}", packageId, gameMode,
                gameLevel, skinId);
        }
    }

    [Serializable]
    public class PackageDetail
    {
        public int packageId;
        public PlayerData.eGameMode gameMode;
        public PlayerData.eGameLevel gameLevel;
        public int skinId;
        /// <summary>
        /// Sum and counter fields grow by each game's value. hiScore, lumiCount, reachSkinNo, the
        /// Max fields, comboCountMax and roundNum hold the best value seen so far.
        /// </summary>
        public long sumScore;
        public int hiScore;
        public int playTimes;
        public TimeSpan playTimeSpan;
        public int lumiCount;
        public int reachSkinNo;
        public bool gameClear;
        public long clearSquareSum;
        public int clearSquareMax;
        public int oneWaveMaxScore;
        public long allCrearBounusCounter;
        public long uniColorBounusCounter;

        /// <summary>
        /// Maps a skill key to its use count summed over all games; Update adds an entry the first
        /// time a key appears.
        /// </summary>
        public Dictionary<int, int> useSkillCount;
        public int comboCountMax;
        public int postingMovieCount;

        public int roundNum;

        public PackageDetail(int packageId, PlayerData.eGameMode gameMode, PlayerData.eGameLevel gameLevel, int skinId)
        {
            this.packageId = packageId;
            this.gameMode = gameMode;
            this.gameLevel = gameLevel;
            this.skinId = skinId;
            sumScore = 0;
            hiScore = 0;
            playTimes = 0;
            playTimeSpan = TimeSpan.Zero;
            lumiCount = 0;
            gameClear = false;
            clearSquareSum = 0;
            clearSquareMax = 0;
            oneWaveMaxScore = 0;
            allCrearBounusCounter = 0;
            uniColorBounusCounter = 0;
            useSkillCount = new Dictionary<int, int>();
            comboCountMax = 0;
            postingMovieCount = 0;
            roundNum = 0;
        }

        public override string ToString()
        {
            return string.Format("PackageDetail HiScore:{0} playTimes:{1} playSpan:{2} lumi:{3}", hiScore,
                playTimes, playTimeSpan, lumiCount);
        }
    }

    [Serializable]
    public class Statistics
    {
        /// <summary>
        /// Both tables use the same key, so one finished game updates one entry in each.
        /// </summary>
        public Dictionary<PackageDetailKey, PackageDetail> statisticsDictionary = new Dictionary<PackageDetailKey, PackageDetail>();
        public Dictionary<PackageDetailKey, Ranking> rankingDictionaly = new Dictionary<PackageDetailKey, Ranking>();
        /// <summary>
        /// Lumi gained outside games; GetAllLumiCount adds it to the per-package totals.
        /// </summary>
        public int otherLumiCount;
    }

    private Statistics statistics = new Statistics();

    public ScoreStatistics()
    {
    }

    /// <summary>
    /// A missing entry is created and stored here, so a plain lookup also adds an empty record,
    /// though it is not saved until the next Save.
    /// </summary>
    public PackageDetail GetPackageDetail(int packageId, PlayerData.eGameMode gameMode, PlayerData.eGameLevel gameLevel, int skinId)
    {
        PackageDetailKey key = PackageDetailKey.CreateKey(packageId, gameMode, gameLevel, skinId);
        if (!statistics.statisticsDictionary.ContainsKey(key))
        {
            statistics.statisticsDictionary.Add(key, new PackageDetail(packageId, gameMode, gameLevel, skinId));
        }
        return statistics.statisticsDictionary[key];
    }

    public List<PackageDetail> GetPackageDetail()
    {
        // Returns a new list, so callers can reorder it without changing the table; the
        // PackageDetail objects themselves are shared.
        return new List<PackageDetail>(statistics.statisticsDictionary.Values);
    }

    public int GetAllLumiCount()
    {
        int result = 0;
        // Adds up each package's best lumi count, not lumi summed over all games.
        foreach (var packageDetail in statistics.statisticsDictionary)
        {
            result += packageDetail.Value.lumiCount;
        }
        result += statistics.otherLumiCount;
        return result;
    }

    public Dictionary<PackageDetailKey,Ranking> GetRankingDictionary()
    {
        var tempRanking = new List<KeyValuePair<PackageDetailKey, Ranking>>(statistics.rankingDictionaly);
        // Sorts by ascending key hash, for example package 1 before package 2, and builds the
        // returned dictionary from the sorted list.
        tempRanking.Sort((x, y) => x.Key.GetHashCode() - y.Key.GetHashCode());
        return tempRanking.ToDictionary(x => x.Key, x => x.Value);
    }

    public bool Update(OneGameScore lastScore)
    {
        if (statistics == null)
        {
            Refresh();
        }

        var key = PackageDetailKey.CreateKey(lastScore);
        PackageDetail p;
        if (!statistics.statisticsDictionary.ContainsKey(key))
        {
            p = new PackageDetail(lastScore.PackageId, lastScore.GameMode, lastScore.GameLevel, lastScore.SkinId);
        }
        else
        {
            p = statistics.statisticsDictionary[key];
        }
        p.sumScore += lastScore.GetScore();

        if (p.hiScore < lastScore.GetScore())
            p.hiScore = lastScore.GetScore();
        p.playTimes++;
        p.playTimeSpan += lastScore.GetPlayTimeSpan();
        // lumiCount holds the best single game, so the gain is only how far this game beats it:
        // stored 12 and game 15 gives 3, and a game of 10 gives 0.
        int lumiGain = Math.Max(0, lastScore.lumiInGame - p.lumiCount);
        if (p.lumiCount < lastScore.lumiInGame)
            p.lumiCount = lastScore.lumiInGame;
        if (lastScore.gameClear) p.gameClear = true;

        int compareSkinNo = lastScore.scoreDetailEachSkin.Count;

        // In ALBUM mode the number of skins reached is capped at the skin count for this level, or
        // 99 for ENDLESS. When the package is not found the cap is 0, and a level outside the four
        // listed throws.
        if (lastScore.GameMode == PlayerData.eGameMode.ALBUM)
        {
            var masterPack = PackageManager.GetPackage(lastScore.PackageId);
            int packageSkinCount = 0;
            if (masterPack != null)
            {
                switch (lastScore.GameLevel)
                {
                    case PlayerData.eGameLevel.EASY:
                        packageSkinCount = masterPack.EasySkinIdList.Count;
                        break;
                    case PlayerData.eGameLevel.NORMAL:
                        packageSkinCount = masterPack.NormalSkinIdList.Count;
                        break;
                    case PlayerData.eGameLevel.HARD:
                        packageSkinCount = masterPack.HardSkinIdList.Count;
                        break;
                    case PlayerData.eGameLevel.ENDLESS:
                        packageSkinCount = 99;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            if (compareSkinNo > packageSkinCount)
            {
                compareSkinNo = packageSkinCount;
            }
        }

        if (p.reachSkinNo < compareSkinNo)
            p.reachSkinNo = compareSkinNo;

        p.clearSquareSum += lastScore.GetSquare();
        if (p.clearSquareMax < lastScore.GetMaxSquareOnOneWave())
            p.clearSquareMax = lastScore.GetMaxSquareOnOneWave();
        if (p.oneWaveMaxScore < lastScore.GetOneWaveMaxScore())
            p.oneWaveMaxScore = lastScore.GetOneWaveMaxScore();

        foreach (var skillCount in lastScore.GetUseSkillCount())
        {
            if (!p.useSkillCount.ContainsKey(skillCount.Key))
                p.useSkillCount[skillCount.Key] = 0;
            p.useSkillCount[skillCount.Key] += skillCount.Value;
        }
        if (p.comboCountMax < lastScore.GetComboCountMax())
            p.comboCountMax = lastScore.GetComboCountMax();

        if (PlayerData.GetRecordingType() != PlayerData.eRecordingType.Off)
            p.postingMovieCount++;

        if (p.roundNum < lastScore.roundNum)
            p.roundNum = lastScore.roundNum;

        if(lastScore.GetAllClearBounusCount() > 0)
            p.allCrearBounusCounter += lastScore.GetAllClearBounusCount();

        if (lastScore.GetUniClearBounusCount() > 0)
            p.uniColorBounusCounter += lastScore.GetUniClearBounusCount();

        // Writing the entry back stores a newly created PackageDetail; for an existing entry it
        // only reassigns the same object.
        statistics.statisticsDictionary[key] = p;

//
//  Ranking
//

        Ranking r;
        if(!statistics.rankingDictionaly.ContainsKey(key))
        {
            // A new ranking takes its skin from GameSkinManager, not from the score.
            r = new Ranking(lastScore.PackageId, lastScore.GameMode, lastScore.GameLevel, GameSkinManager.Instance.CurrentSkinId);
        }
        else
        {
            r = statistics.rankingDictionaly[key];
        }

        // The clear value is a whole percentage truncated by the int cast: 3 cleared skins out of
        // 8 gives 37.
        r.Update
            (
                lastScore.GetScore(),
                (int)((float)GameSkinManager.Instance.ClearNum / (float)PackageManager.GetPackageSKilIdListByLevel
                (GameInfomationManager.PackageId, GameInfomationManager.GameLevel).Count * 100),
                lastScore.roundNum,
                lastScore.GetPlayTimeSpan(),
                PlayerData.GetSelectAvatarId(),
                PlayerData.GetPlayerName(),
                GameSkinManager.Instance.CurrentSkinId
            );
        
        statistics.rankingDictionaly[key] = r;

//
//  for Lumi Reward
//
        int sumLumiCount = 0;
        foreach (var packageDetail in statistics.statisticsDictionary)
        {
            sumLumiCount += packageDetail.Value.lumiCount;
        }
        // This removes what the finished game added to the total, so the sum stands for the state
        // before the game.
        sumLumiCount -= lumiGain;

        // Lumi at the start of the game plus the gain passes a multiple of ten when the last digit
        // plus the gain reaches ten. For example, 27 plus 5 gives 7 + 5 = 12, the new total is 32,
        // and the event reports Lumi_30.
        if ((sumLumiCount % 10 + lumiGain) >= 10)
        {
            sumLumiCount += lumiGain;
            
            // Analytics用に丸められたLUmi数を通知する
            var roundedLumiCount = sumLumiCount % 10;   // 竿を引いたときに何lumi手に入ったかは知りえないので、ここでは丸める。
            sumLumiCount -= roundedLumiCount;
            TotalAnalytics.CustomEvent("UT_Own_Lumi","lumi","Lumi_" + sumLumiCount,TotalAnalytics.eType.Unity);

        }
        

        // The return value is only the result of Save; the in-memory tables are already updated
        // even when saving fails.
        return Save();
    }

    private bool Save()
    {
        if (statistics == null)
        {
            return false;
        }

        string encryptedJson = null;
        // FileSaver fills encryptedJson through the ref parameter, and that string is what is sent
        // to cloud storage.
        bool hasSaved = FileSaver.Save(Global.statisticsDataPath, statistics, ref encryptedJson);

        if (hasSaved)
        {
            // The cloud copy is only updated after the file write succeeds, so a failed file save
            // leaves the cloud unchanged.
            Pribetor.CloudOnce.CloudVariables.GameStatistics = encryptedJson;
            AlletraCloud.Instance.SaveToClousStorage();
            return true;
        }
        return false;
    }

    public bool Refresh()
    {
        try
        {
            // No exception is caught here. If Load throws, the exception still leaves the method
            // after the finally block, and the previous statistics object is kept.
            statistics = FileSaver.Load<Statistics>(Global.statisticsDataPath);
        }
        finally
        {
            // A missing or unreadable file that yields null is replaced by empty statistics, so
            // later calls can assume statistics is not null.
            if (statistics == null)
            {
                statistics = new Statistics();
            }
        }

        return true;
    }

    public void AddOtherLumiCount(int lumi)
    {
        if (statistics == null)
        {
            Refresh();
        }

        // The value is added without checks, so a negative argument lowers the total; every call
        // saves at once.
        statistics.otherLumiCount += lumi;
        Save();
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("{ScoreStatistics:");
        sb.Append(DictionaryToString(statistics.statisticsDictionary));
        sb.AppendFormat("otherLumiCount:{0}", statistics.otherLumiCount);
        sb.Append("}");
        return sb.ToString();
    }

    public static string DictionaryToString(Dictionary<PackageDetailKey, PackageDetail> dic)
    {
        StringBuilder sb = new StringBuilder();

        foreach (var packageDetail in dic)
        {
            // The total entry count is repeated before each entry's key and detail.
            sb.AppendFormat("count:{0} {1}/{2}", dic.Count, packageDetail.Key.ToString(),
                packageDetail.Value.ToString());
        }
        return sb.ToString();
    }
    
    /// <summary>
    /// 別クラスからの利用禁止
    /// StrageDataのための特別対応
    /// </summary>
    public string Serialize()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// 別クラスからの利用禁止
    /// StrageDataのための特別対応
    /// </summary>
    public void Deserialize(string json)
    {
        JsonUtility.FromJsonOverwrite(json,this);
    }
    [Serializable]
    public class Ranking
    {
        [Serializable]
        public class RankingData
        {
            public int score;
            public int clear;
            public int round;
            public TimeSpan time;
            public int avatarId;
            public string name;
            public int lastSkinId;

            public RankingData(int score, int clear, int round, TimeSpan time, int avatarId, string name, int lastSkinId)
            {
                this.score = score;
                this.clear = clear;
                this.round = round;
                this.time = time;
                this.avatarId = avatarId;
                this.name = name;
                this.lastSkinId = lastSkinId;
            }
        }

        public int packageId;
        public PlayerData.eGameMode gameMode;
        public PlayerData.eGameLevel gameLevel;
        public int skinId;
        /// <summary>
        /// Sorted by score from highest to lowest and never longer than maxNumList.
        /// </summary>
        public List<RankingData> dataList = new List<RankingData>();

        private readonly int maxNumList = 5;

        public Ranking(int packageId, PlayerData.eGameMode gameMode, PlayerData.eGameLevel gameLevel, int skinId)
        {
            this.packageId = packageId;
            this.gameMode = gameMode;
            this.gameLevel = gameLevel;
            this.skinId = skinId;
        }

        public void Update(int score, int clear, int round, TimeSpan time, int avatarid, string name, int lastSkinId)
        {
            // The new entry goes before the first entry with a strictly lower score, so equal
            // scores keep older entries first. For example, [900, 500] plus 600 gives [900, 600,
            // 500]. When five entries already beat or equal the score, the loop ends without
            // adding anything.
            for (int i = 0; i < maxNumList; i++)
            {
                // Reaching the end of a list with fewer than five entries appends the score as the
                // lowest entry.
                if (dataList.Count <= i)
                {
                    dataList.Add(new RankingData(score, clear, round, time, avatarid, name, lastSkinId));
                    break;
                }
                if (dataList[i].score < score)
                {
                    dataList.Insert(i, new RankingData(score, clear, round, time, avatarid, name, lastSkinId));
                    break;
                }
            }
            // An insert into a full list makes six entries; dropping the last one removes the
            // lowest score.
            if (dataList.Count > maxNumList)
            {
                dataList.RemoveAt(dataList.Count-1);
            }
        }
    }
}
