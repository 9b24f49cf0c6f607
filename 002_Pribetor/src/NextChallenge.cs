using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 次の挑戦者.
/// </summary>
public class NextChallenge : MonoBehaviour
{
    [SerializeField]
    private Text challengeText;
    [SerializeField]
    private Text challengeTitleText;
    [SerializeField]
    private GameObject allCompleteObject;
    [SerializeField]
    private RectTransform challengeRect;
    [SerializeField]
    private RectTransform challengeMaskRect;
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// 実績Idのリスト.
    /// </summary>
    private List<int> achievementIdList = new List<int>();

    /// <summary>
    /// 表示する実績Idのリストのインデックス.
    /// </summary>
    private int idx;

    /// <summary>
    /// The list is loaded once here. SetAchievementIdList can be called again to reload it and
    /// start showing from the current idx, taken within the new list's length.
    /// </summary>
    private void Awake()
    {
        SetAchievementIdList();
    }

    /// <summary>
    /// 実績Idリストのセット.
    /// </summary>
    public void SetAchievementIdList()
    {
        achievementIdList = AchievementManager.GetNextChallengeIdList();

        // With an empty list both texts are hidden, the all-complete object is shown, and the
        // scrolling "Move" animation is stopped.
        if (achievementIdList.Count > 0)
        {
            //実績のタイトルテキストを登録する
            SetAchievement();
        }
        else
        {
            //すでに全部開放してるよ
            challengeTitleText.gameObject.SetActive(false);
            challengeText.gameObject.SetActive(false);
            allCompleteObject.SetActive(true);
            animator.SetBool("Move", false);
        }
    }

    /// <summary>
    /// 実績のタイトルテキストを登録する.
    /// </summary>
    private void SetAchievement()
    {
        //リストのIDから実績を取得してキャプションを出力する
        int achievementId = achievementIdList[idx % achievementIdList.Count];
        SetText(AchievementManager.GetTitle(achievementId));

        // idx wraps to 0 after the last id, so successive calls cycle. With 3 ids the order is 0,
        // 1, 2, 0.
        idx++;

        if (idx >= achievementIdList.Count)
        {
            idx = 0;
        }
    }

    /// <summary>
    /// 計算した文字数を格納してアニメーションをスタートする.
    /// </summary>
    /// <param name="challengeText"></param>
    private void SetText(string challengeText)
    {
        // The content rect width follows the caption. With a mask 400 wide and text whose
        // preferredWidth is 520, the rect becomes 520 wide so the whole caption can scroll.
        // Shorter text takes the full mask size.
        this.challengeText.text = challengeText;

        //文字幅がマスク幅より長いか？
        if (this.challengeText.preferredWidth >= challengeMaskRect.sizeDelta.x)
        {
            //文字の長さで領域を確保する
            challengeRect.sizeDelta = new Vector2(this.challengeText.preferredWidth, challengeRect.sizeDelta.y);
        }
        else
        {
            //マスクの領域に収まる文字数ならマスクサイズにする
            challengeRect.sizeDelta = challengeMaskRect.sizeDelta;
        }

        // The animation starts only after the rect has been sized for the new caption.
        animator.SetBool("Move", true);
    }
}
