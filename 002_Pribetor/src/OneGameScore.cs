/*
 * Tracks the score of one play. Each skin played gets its own ScoreDetail through AddNewSkin, and
 * the aggregate getters sum or take the maximum across that list. Reset starts a new play with a
 * sequence number. Serialize and Deserialize save and restore the play for resuming by routing
 * properties, DateTimes and the pause TimeSpan through a ResumeData field that JsonUtility can
 * write. The Max-based getters need at least one ScoreDetail in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

//１プレイ内でのスコアを保持するスクリプト
[System.Serializable]
public class OneGameScore
{

    public DateTime playStart;       //開始時間
    public DateTime playEnd;         //終了時間
    /// <summary>
    /// Seconds; GetPlayTimeSpan and ToString convert it with TimeSpan.FromSeconds.
    /// </summary>
    public double playTime = 0;     //プレイ時間
    public int lumiScore;    //スコアから得られたルミの数
    public int lumiInGame;   //ゲーム内で得たルミ
    public int lumiOther;    //ほかから買ったルミ
    public int sequence = -1;       //ゲーム内の何回目か
    public int roundNum;           //実施したラウンド数
    public bool gameClear;          //クリアしたかどうか
    /// <summary>
    /// Only whole seconds survive Serialize, so a 12.7 second pause comes back as 12 seconds.
    /// </summary>
    public TimeSpan pauseTime = TimeSpan.Zero;


    /// <summary>
    /// Auto-properties are not written by JsonUtility, so Serialize copies this property and the
    /// next three into resumeData.
    /// </summary>
    public PlayerData.eGameMode GameMode
    {
        get;
        set;
    }

    public PlayerData.eGameLevel GameLevel
    {
        get;
        set;
    }

    public int PackageId
    {
        get;
        set;
    }

    public int SkinId
    {
        get;
        set;
    }


    [System.Serializable]
    public class ScoreDetail
    {
        public int basicScore;
        public int basicBounus;
        public int swipeFall;
        public int allCrearBounus;
        public int uniColorBounus;
        public int basicBounusCounter;
        public int swipeFallCounter;
        public int allClearBounusCounter;
        public int uniColorBounusCounter;
        public int clearSquare;
        public int clearMaxSquareOnOneWave;
        public Dictionary<int, int> useSkillCount;
        public int oneWaveMaxScore;
        public int maxComboCount;

        public ScoreDetail()
        {
            basicScore = 0;
            basicBounus = 0;
            swipeFall = 0;
            allCrearBounus = 0;
            uniColorBounus = 0;
            basicBounusCounter = 0;
            swipeFallCounter = 0;
            allClearBounusCounter = 0;
            uniColorBounusCounter = 0;
            clearSquare = 0;
            clearMaxSquareOnOneWave = 0;
            useSkillCount = new Dictionary<int, int>();
            oneWaveMaxScore = 0;
            maxComboCount = 0;
        }

        public int GetScoreEachSkin()
        {
            var skinScore = basicScore + basicBounus + swipeFall + allCrearBounus + uniColorBounus;

            // The result is clamped to GameInfomationManager.maxScore when the five parts reach
            // it. A negative sum, as int addition wrapping past int.MaxValue would produce, is
            // also reported as the maximum.
            if (skinScore >= GameInfomationManager.maxScore || skinScore < 0)
            {
                return GameInfomationManager.maxScore;
            }

            return skinScore;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append("{skillCount:");
            foreach (var count in useSkillCount)
            {
                sb.AppendFormat(" {0}/{1}", count.Key, count.Value);
            }
            sb.Append("}");

            // skillCount holds the text built above, e.g. "{skillCount: 3/2 5/4}" for skill 3 used
            // twice and skill 5 used four times.
            return string.Format("ScoreDetail score:{0} bounus:{1}/{2} swaipeFall:{3}/{4} allClear:{5}/{6} uniColor:{7}/{8} square:{9} maxSquareWave:{10} skillCount:{11}",
                basicScore,
                basicBounus, basicBounusCounter,
                swipeFall, swipeFallCounter,
                allCrearBounus, allClearBounusCounter,
                uniColorBounus, uniColorBounusCounter,
                clearSquare, clearMaxSquareOnOneWave,
                sb.ToString());
        }
    }

    public List<ScoreDetail> scoreDetailEachSkin = new List<ScoreDetail>();   //スキンごとのスコア


    /// <summary>
    /// Clears the counters and replaces the skin list, but leaves playStart, playEnd, pauseTime and
    /// the mode, level, package and skin properties as they were.
    /// </summary>
    public void Reset(int seq)
    {
        sequence = seq;
        lumiInGame = 0;
        lumiOther = 0;
        lumiScore = 0;
        gameClear = false;
        playTime = 0;
        scoreDetailEachSkin = new List<ScoreDetail>();
        roundNum = 0;
    }

    public int GetScore()//ベーススコア
    {
        // Each skin is already clamped and the total is clamped again, so two skins each at the
        // maximum still yield maxScore.
        long totalScore = scoreDetailEachSkin.Sum(c => c.GetScoreEachSkin());

        if (totalScore >= GameInfomationManager.maxScore)
        {
            //最大スコアを超えていたらは最大スコアを返す
            return GameInfomationManager.maxScore;
        }

        return (int)totalScore;
    }

    public TimeSpan GetPlayTimeSpan()
    {
        return TimeSpan.FromSeconds(playTime);
    }

    //新たなスキンでプレイ開始するとき
    public void AddNewSkin()
    {
        //スキンごとのスコアに加える。
        scoreDetailEachSkin.Add(new ScoreDetail());
    }

    /// <summary>
    /// クリアしたマスの数
    /// </summary>
    /// <returns></returns>
    public int GetSquare()
    {
        return scoreDetailEachSkin.Sum(c => c.clearSquare);
    }

    /// <summary>
    /// 1つのウェーブでクリアしたマスの数の最大
    /// </summary>
    /// <returns></returns>
    public int GetMaxSquareOnOneWave()
    {
        // Enumerable.Max throws InvalidOperationException on an empty list, so AddNewSkin must
        // have run at least once; the same holds for GetOneWaveMaxScore and GetComboCountMax.
        return scoreDetailEachSkin.Max(c => c.clearMaxSquareOnOneWave);
    }

    /// <summary>
    /// 1ウェーブで得た最大スコア
    /// </summary>
    /// <returns></returns>
    public int GetOneWaveMaxScore()
    {
        return scoreDetailEachSkin.Max(c => c.oneWaveMaxScore);
    }

    public long GetAllClearBounusCount()
    {
        return scoreDetailEachSkin.Sum(c => c.allClearBounusCounter);
    }

    public long GetUniClearBounusCount()
    {
        return scoreDetailEachSkin.Sum(c => c.uniColorBounusCounter);
    }
    public Dictionary<int, int> GetUseSkillCount()
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();

        // Merges skill counts across skins by key: {3:2} and {3:1, 5:4} give {3:3, 5:4}.
        foreach (var eachCount in scoreDetailEachSkin.Select(c => c.useSkillCount))
        {
            foreach (var each in eachCount)
            {
                if (!dic.ContainsKey(each.Key))
                {
                    //初めてここに出てくるキー
                    dic[each.Key] = 0;
                }
                dic[each.Key] += each.Value;
            }
        }
        return dic;
    }

    public int GetComboCountMax()
    {
        return scoreDetailEachSkin.Max(c => c.maxComboCount);
    }


    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("{List:");
        foreach (var detail in scoreDetailEachSkin)
        {
            sb.Append(detail.ToString());
            sb.Append(" ");
        }
        sb.Append("}");
        return string.Format("seq:{0} info:{1} playTime:{2} score:{3}", sequence, "", TimeSpan.FromSeconds(playTime), sb.ToString());
    }

    /// <summary>
    /// Joins each score's ToString inside braces, separated by spaces; an empty list gives "{}".
    /// </summary>
    public static string ListToString(List<OneGameScore> list)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("{");
        foreach (var data in list)
        {
            sb.Append(data.ToString());
            sb.Append(" ");
        }
        sb.Append("}");
        return sb.ToString();
    }

    [System.Serializable]
    public class ResumeData
    {
        public int packageId;
        public int skinId;
        public PlayerData.eGameMode gameMode;
        public PlayerData.eGameLevel gameLevel;
        public long playStartBinary;
        public long playEndBinary;
        public long pauseTimeSec;
        public double playTime;
    }

    public string Serialize()
    {
        resumeData = new ResumeData();
        resumeData.packageId = this.PackageId;
        resumeData.skinId = this.SkinId;
        resumeData.gameMode = this.GameMode;
        resumeData.gameLevel = this.GameLevel;
        // ToBinary keeps the DateTimeKind, so DateTime.FromBinary in Deserialize restores the same
        // kind of time.
        resumeData.playStartBinary = this.playStart.ToBinary();
        resumeData.playEndBinary = this.playEnd.ToBinary();
        resumeData.pauseTimeSec = (long)this.pauseTime.TotalSeconds;
        resumeData.playTime = this.playTime;
        // The whole object is written, so public fields such as the scores and the skin list
        // travel alongside resumeData.
        return JsonUtility.ToJson(this);
    }
    public ResumeData resumeData;

    public void Deserialize(string json)
    {
        // This must run first: it overwrites the public fields, resumeData included, and the lines
        // after it copy resumeData back into the properties and time values.
        JsonUtility.FromJsonOverwrite(json, this);
        this.PackageId = resumeData.packageId;
        this.SkinId = resumeData.skinId;
        this.GameMode = resumeData.gameMode;
        this.GameLevel = resumeData.gameLevel;
        this.playStart = DateTime.FromBinary(resumeData.playStartBinary);
        this.playEnd = DateTime.FromBinary(resumeData.playEndBinary);
        this.pauseTime = TimeSpan.FromSeconds(resumeData.pauseTimeSec);
        this.playTime = resumeData.playTime;
    }
}
