/*
 * Tracks progress toward clearing a skin, which is split into sequences (BGM blocks), each with
 * its own square quota from a list. At each wave end, newly cleared squares from OneGameInfo are
 * added to a skin total, capped per sequence, and the gauge and percentage are redrawn. Once a
 * sequence quota is met, the BGM moves to the next block. When that block starts, the next quota
 * is loaded and the per-sequence counters are zeroed, and the skin transition fires once.
 * Initialize must run before SetClearNum. Serialize and Deserialize save and restore the counters
 * as JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClearCondition : MonoBehaviour
{
    [SerializeField] private Image clearGage;
    [SerializeField] private Text clearPersentage;

    private List<int> sequenceClearList = new List<int>();

    private int skinClearNum;             // このスキンのクリア回数
    private int sequenceClearNum;         // このシーケンス時のクリア回数
    private int squareNum;                // このスキンでの消したSqureの数
    private int sequenceSquareNum;        // このシーケンスの消したsquareの数
    private bool isClear;

    private bool isTestSkinMove;

    private void Start()
    {
        // Start subscribes these two handlers, so wave ends and sequence starts drive all progress
        // updates.
        TimeLine.AddEvEndOneWave(() => UpdateClearCondition());
        PlaySoundManager.AddSequenceStart(() => UpdateSequenceClear());
    }

    public void Initialize()
    {
        clearGage.fillAmount = 0;
        clearPersentage.text = "0";
        skinClearNum = 0;
        sequenceClearNum = 0;
        sequenceSquareNum = 0;
        squareNum = 0;
        isClear = false;
    }

    public void SetClearNum(List<int> clearNumList)
    {
        // Accumulates into skinClearNum, which is why Initialize must zero it first. For example,
        // [10, 20, 30] gives a skin total of 60.
        foreach(var elem in clearNumList)
        {
            skinClearNum += elem;
        }
        // Keeps the caller's list reference, so later changes to that list are seen here.
        sequenceClearList = clearNumList;

        SetSequenceClearNum();
    }

    private void SetSequenceClearNum()
    { 
        if (0 <= PlaySoundManager.GetCurrentBgmBlock()
            && PlaySoundManager.GetCurrentBgmBlock() < sequenceClearList.Count)
        {
            sequenceClearNum = sequenceClearList[PlaySoundManager.GetCurrentBgmBlock()];
        }
        else
        {
            // A block index outside the list falls back to the first quota. An empty list throws
            // here.
            sequenceClearNum = sequenceClearList[0];
        }
    }

    private void NextSequence()
    {
        PlaySoundManager.NextBgmBlock();
    }

    private void NextSkin()
    {
        SingletonMonoBehaviour<GameManager>.Instance.TransitionSkin();
    }

    public void UpdateClearCondition()
    {
        // Squares are counted before the gauge is drawn, so the gauge reflects this wave's clears.
        CalcSquareNum();
        SetClearNum();

        if (IsSequenceClear())
        {
            NextSequence();
        }
    }

    private void CalcSquareNum()
    {
        // Once this sequence's quota is reached, further squares in it add nothing to the skin
        // total.
        if (sequenceSquareNum >= sequenceClearNum)
        {
            return;
        }

        var addSquareNum = 0;
        if(SingletonMonoBehaviour<OneGameInfo>.Instance.OneSequenceSquareNum > sequenceClearNum)
        {
            addSquareNum = sequenceClearNum - sequenceSquareNum;
            sequenceSquareNum = sequenceClearNum;
        }
        else
        {
            addSquareNum = SingletonMonoBehaviour<OneGameInfo>.Instance.OneSequenceSquareNum - sequenceSquareNum;
            sequenceSquareNum = SingletonMonoBehaviour<OneGameInfo>.Instance.OneSequenceSquareNum;
        }

        squareNum += addSquareNum;
    }

    private void SetClearNum()
    {
        // A full gauge is frozen, so the percentage and enemy avatar stop updating after 100%.
        if(1 <= clearGage.fillAmount)
        {
            return;
        }

        // For example, 45 squares of a 60-square skin gives a ratio of 0.75, which shows as 75.
        // The text is capped at 100, but fillAmount receives the raw ratio.
        var ratio = (float)squareNum / skinClearNum;

        int persent = (int)(ratio * 100 >= 100 ? 100 : ratio * 100);
        clearGage.fillAmount = ratio;
        clearPersentage.text = persent.ToString();

        GameAvatarManager.SetNextEnemyAvatar(persent);
    }

    public void UpdateSequenceClear()
    {
        // Runs when a new block starts. Only if the previous quota was met are the next block's
        // quota loaded and both per-sequence counters reset to zero.
        if (IsSequenceClear())
        {
            SetSequenceClearNum();
            SingletonMonoBehaviour<OneGameInfo>.Instance.ResetOneSequenceSquare();
            sequenceSquareNum = 0;
        }

        // isClear makes the skin transition fire only once, even though this check runs at every
        // sequence start.
        if (IsSkinClear() && isClear == false)
        {
            isClear = true;
            NextSkin();
        }
    }

    private bool IsSequenceClear()
    {
        if (SingletonMonoBehaviour<OneGameInfo>.Instance.OneSequenceSquareNum >= sequenceClearNum)
        {
            return true;
        }
        return false;
    }

    public bool IsSkinClear()
    {
        // スキンのクリア判定
        // 次のシーケンスへブロックがなくゲージが100%の時
        if (sequenceClearList.Count - 1 <= PlaySoundManager.GetCurrentBgmBlock()
            && 1 <= clearGage.fillAmount)
        {
            return true;
        }
        else if (isTestSkinMove == true)
        {
            // The test flag is consumed by the check that reads it, so a forced move counts as a
            // clear only once.
            isTestSkinMove = false;
            return true;
        }
        return false;
    }

    public void TestForceSkinMove()
    {
        isTestSkinMove = true;
        // Jumps to the last block so that the next sequence start sees both the last-block
        // condition and the test flag.
        PlaySoundManager.MoveLastBlock();
    }


    /// <summary>
    /// Holds the most recent snapshot built by Serialize or read by Deserialize.
    /// </summary>
    public ResumeData resumeData;

    [System.Serializable]
    public class ResumeData
    {
        public List<int> sequenceClearList = new List<int>();
        public int skinClearNum;             // このスキンのクリア回数
        public int sequenceClearNum;         // このシーケンス時のクリア回数
        public int squareNum;                // このスキンでの消したSqureの数
        public int sequenceSquareNum;        // このシーケンスの消したsquareの数
        public bool isClear;
    }

    public string Serialize()
    {
        resumeData = new ResumeData();

        // The list is shared by reference with the live state, not copied.
        resumeData.sequenceClearList = this.sequenceClearList;
        resumeData.skinClearNum = this.skinClearNum;
        resumeData.sequenceClearNum = this.sequenceClearNum;
        resumeData.squareNum = this.squareNum;
        resumeData.sequenceSquareNum = this.sequenceSquareNum;
        resumeData.isClear = this.isClear;

        return JsonUtility.ToJson(resumeData);
    }

    public void Deserialize(string json)
    {
        resumeData = new ResumeData();
        JsonUtility.FromJsonOverwrite(json, resumeData);

        sequenceClearList = resumeData.sequenceClearList;
        skinClearNum = resumeData.skinClearNum;
        sequenceClearNum = resumeData.sequenceClearNum;
        squareNum = resumeData.squareNum;
        sequenceSquareNum = resumeData.sequenceSquareNum;
        isClear = resumeData.isClear;
        // SetSquare adds to OneGameInfo's counters instead of setting them, so the restored
        // per-sequence count is only matched if those counters were at zero.
        SingletonMonoBehaviour<OneGameInfo>.Instance.SetSquare(sequenceSquareNum);

        // Redraws the gauge and percentage from the restored counts. It also advances the sequence
        // if the restored count already meets the quota.
        UpdateClearCondition();
    }

    public void NextSkinClear()
    {
        // Used only after a restored clear. It forces a full gauge and 100% and then moves to the
        // next skin.
        if (isClear)
        {
            clearGage.fillAmount = 1;
            clearPersentage.text = 100.ToString();
            NextSkin();
        }
    }
}
