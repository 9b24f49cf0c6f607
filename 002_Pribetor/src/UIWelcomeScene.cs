/*
 * Runs a three-page setup for a new player: pick one of two avatars, enter a name, then confirm.
 * OnNextButton advances the page held in currentPageId and fires the matching animator trigger,
 * while OnBackButton always returns to the avatar page. The name is checked only when leaving the
 * name page, and OnStartButton saves the name and avatar, moves to home, removes this scene and
 * sends analytics events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWelcomeScene : MonoBehaviour, IUIScene
{
    [SerializeField]
    FadeCanvas fadeCanvas;

    [SerializeField]
    Animator animator;

    [SerializeField]
    GameObject nameButton;

    [SerializeField]
    Text nameText;

    [SerializeField]
    InputField nameInputText;

    [SerializeField]
    Image avatarBackImage;

    [SerializeField]
    Image avatarFullImage;

    [SerializeField]
    RectTransform selectFrameTransform;

    [SerializeField]
    List<RectTransform> avatarTransformList;

    [SerializeField]
    Image avatar1Image;

    [SerializeField]
    Text avatar1Name;

    [SerializeField]
    Image avatar2Image;

    [SerializeField]
    Text avatar2Name;

    [SerializeField]
    Sprite[] avatarFullSprite = new Sprite[2];

    string inputName;

    /// <summary>
    /// Avatar ids start at 1 and index lists at id minus 1, so id 2 selects avatarTransformList[1]
    /// and avatarFullSprite[1]; the two-element sprite array fits ids 1 and 2.
    /// </summary>
    private int selectedAvatarId = 1;

    /// <summary>
    /// A public field of a MonoBehaviour, so the Inspector can set the starting page; otherwise it
    /// starts at SelectAvatar, the first enum value.
    /// </summary>
    public ePageId currentPageId;

    void Start()
    {
        // アバター画像設定
        SetAvatar();

        // SE再生
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.WelCome);

        // テキストボックス初期化
        nameInputText.text = PlayerData.GetPlayerName();
        // Calling InputName with the stored name makes the next button's visibility match the
        // prefilled text, just as an edit would.
        InputName(PlayerData.GetPlayerName());
    }

    /// <summary>
    /// アバター画像設定
    /// </summary>
    private void SetAvatar()
    {
        AvatarMaster.Avatar avatar1 = AvatarManager.GetAvatar(1);
        AvatarMaster.Avatar avatar2 = AvatarManager.GetAvatar(2);
        avatar1Name.text = avatar1.DisplayName;
        avatar2Name.text = avatar2.DisplayName;
    }

    /// <summary>
    /// 選択されたアバター
    /// </summary>
    public void OnAvatar(int avatarId)
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        selectedAvatarId = avatarId;
        // The selection frame moves to the chosen avatar's anchored position; avatarId 1 uses the
        // first entry.
        selectFrameTransform.anchoredPosition3D = avatarTransformList[avatarId - 1].anchoredPosition3D;
    }

    /// <summary>
    /// テキストボックスを編集したら呼ばれる
    /// </summary>
    /// <param name="_name"></param>
    public void InputName(string _name)
    {
        inputName = _name;
        // An empty name hides the next button, and any text shows it.
        if (inputName.Length == 0)
        {
            nameButton.SetActive(false);
        }
        else
        {
            nameButton.SetActive(true);
        }
    }

    /// <summary>
    /// 次へ
    /// </summary>
    public void OnNextButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);

        // With currentPageId at Decision no case matches, so the button only plays its sound.
        switch (currentPageId)
        {
            case ePageId.SelectAvatar:
                // On the name page, the back image shows the large sprite of the chosen avatar.
                avatarBackImage.sprite = avatarFullSprite[selectedAvatarId - 1];
                animator.SetTrigger("InputIn");
                currentPageId = ePageId.InputName;
                break;

            case ePageId.InputName:
                var error = CheckInputName();
                // On any error a popup explains the problem, and the break at the end of this
                // block leaves the switch before SetDecisionInfo runs, so the page stays on
                // InputName.
                if (error != Global.NameErrorType.None)
                {
                    switch (error)
                    {
                        case Global.NameErrorType.ErrorNoName:
                            // 入力なしエラー
                            PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("ERROR_NO_NAME_TITLE"), LocalizeManager.Text("ERROR_NO_NAME_DESCRIPTION"), null);
                            break;

                        case Global.NameErrorType.ErrorContainBlockWord:
                            // ブロックされた単語を含んでいるエラー
                            PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("ERROR_CONTAIN_BLOCK_WORD_NAME_TITLE"), LocalizeManager.Text("ERROR_CONTAIN_BLOCK_WORD_NAME_DESCRIPTION"), null);
                            break;

                        // Any other error code reuses the no-name texts.
                        default:
                            // よく分からないエラー
                            PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("ERROR_NO_NAME_TITLE"), LocalizeManager.Text("ERROR_NO_NAME_DESCRIPTION"), null);
                            break;
                    }
                    break;
                }
                SetDecisionInfo();
                animator.SetTrigger("DecisionIn");
                currentPageId = ePageId.Decision;
                break;
        }
    }

    /// <summary>
    /// 戻る
    /// </summary>
    public void OnBackButton()
    {
        // Back goes straight to the avatar page from either later page and keeps the typed name
        // and the selected avatar.
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        animator.SetTrigger("SelectIn");
        currentPageId = ePageId.SelectAvatar;
    }

    /// <summary>
    /// やめる（アプリを閉じる）
    /// </summary>
    public void OnQuitButton()
    {
        UnityEngine.Events.UnityAction yesFunc = new UnityEngine.Events.UnityAction(() =>
        {
            Application.Quit();
        });
        PopupMenuLoader.LoadSelectDialogPopup(LocalizeManager.Text("COMMON_QUIT"), LocalizeManager.Text("COMMON_QUIT_DESC"), null, yesFunc);
    }

    /// <summary>
    /// 入力した名前の再確認
    /// </summary>
    private void SetDecisionInfo()
    {
        nameText.text = this.inputName;
        avatarFullImage.sprite = avatarFullSprite[selectedAvatarId - 1];
    }

    /// <summary>
    /// ゲーム開始
    /// </summary>
    public void OnStartButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Ok);

        // プレイヤー情報変更
        PlayerData.ChangePlayerName(this.inputName);
        PlayerData.ChangeSelectAvatarId(this.selectedAvatarId);

        // 指定シーンに遷移
        SceneChanger.ChangeScene(SceneChanger.eScene.HOME);
        // このシーンを削除
        OutGameScene.DeleteSceneBySceneName("UIWelcomeScene");

        // アナリティクス
        TotalAnalytics.CustomEvent("UT_Client_Initialize", "step", "stepV2-5", TotalAnalytics.eType.All);

        // The Unity event sends true for avatar 1 and false otherwise; the Metaps event uses the
        // label "male" for avatar 1 and "female" for any other id, each with value 1.
        TotalAnalytics.CustomEvent("UT_Client_Avatar", "avatarId", selectedAvatarId == 1 ? true : false, TotalAnalytics.eType.Unity);
        TotalAnalytics.CustomEvent("UT_Client_Avatar", selectedAvatarId == 1 ? "male" : "female", 1, TotalAnalytics.eType.Metaps);
    }

    /// <summary>
    /// シーン開始演出前
    /// </summary>
    public void OnEntryScreenStaging()
    {
        fadeCanvas.StartFadeIn();
    }

    /// <summary>
    /// シーン終了演出
    /// </summary>
    public void OnExitScreenStaging()
    {
        StartCoroutine(ExitStaging());
    }

    IEnumerator ExitStaging()
    {
        // FadeOutの時間が経つと削除する
        float t = fadeCanvas.FadeOutSec;
        fadeCanvas.StartFadeOut();
        yield return new WaitForSeconds(t);
        // The scene to remove is named by the AddSceneTool on the same object.
        OutGameScene.DeleteSceneBySceneName(gameObject.GetComponent<AddSceneTool>().GetSceneName());
    }

    /// <summary>
    /// 入力された名前のチェック
    /// </summary>
    /// <returns></returns>
    private Global.NameErrorType CheckInputName()
    {
        // Null and empty both count as no name; a name made only of spaces passes here and goes on
        // to the block-word test.
        if (string.IsNullOrEmpty(inputName))
        {
            return Global.NameErrorType.ErrorNoName;
        }
        if (BlockWordManager.Contains(inputName))
        {
            return Global.NameErrorType.ErrorContainBlockWord;
        }
        return Global.NameErrorType.None;
    }

    public enum ePageId
    {
        SelectAvatar,
        InputName,
        Decision,
    }
}
