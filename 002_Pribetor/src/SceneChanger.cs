/*
 * Switches between screens by an eScene id and remembers the current and previous ids. Negative
 * ids are screens shown inside the base scene OutGameScene. If that scene is not active, it is
 * told which screen to reload and then loaded alone; otherwise the screen is loaded additively on
 * top of it. Positive ids load a standalone scene named after the enum value. A per-frame guard
 * drops any further change requested in the same frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneChanger
{
    public enum eScene
    {
        // [ExcelAuto] ここから
        TITLE = -1,
        HOME = -2,
        SELECTMODE = -3,
        RESULT = -4,
        SINGLESKIN = -5,
        REWARD = -6,
        AVATAR = -7,
        WELCOME = -8,
        PICKUP = -9,
        // [ExcelAuto] ここまで

        // 以下はアドリブで追加したもの
        None = 0,
        /// <summary>
        /// Follows None, so it is 1 and counts as a standalone scene.
        /// </summary>
        OutGameScene,
        /// <summary>
        /// Negative, so ChangeScene treats Game like the screens above and loads it through
        /// OutGameScene.
        /// </summary>
        Game = -10,
        SandBoxScene = 10,
    }

    public static eScene PrevScene = eScene.None;

    const string OutGameBaseSceneName = "OutGameScene";

    private static System.Collections.Generic.IDictionary<eScene, string> sceneDic =
        new System.Collections.Generic.Dictionary<eScene, string>()
        {
            { eScene.TITLE, "UITitleScene"},
            { eScene.HOME, "UIHomeScene"},
            { eScene.SELECTMODE, "UISelectModeScene"},
            { eScene.RESULT, "UIResultScene"},
            { eScene.SINGLESKIN, "UISingleSkinScene"},
            { eScene.REWARD, "UIRewardScene"},
            { eScene.AVATAR, "UISetAvatarScene"},
            { eScene.WELCOME, "UIWelcomeScene"},
            { eScene.PICKUP, "UIPickUpScene"},
            { eScene.Game, "Game"},
            { eScene.SandBoxScene, "SandBoxScene"},
        };

    static eScene currentScene = eScene.None;

    // プロパティ
    public static eScene CurrentScene { get { return currentScene; } private set { currentScene = value; } }

    // Scene切り替えを重複して呼び出されないようにするためのチェック用
    static int changeFrameCnt = -1;

    /// <summary>
    /// シーンが使った名前で指定する
    /// </summary>
    /// <param name="sceneName"></param>
    public static void LoadLevelAdditive(string sceneName)
    {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }

    /// <summary>
    /// シーン切り替え
    /// </summary>
    public static void ChangeScene(eScene nextSceneId)
    {
        // A second request in the frame of an earlier change is ignored, even for a different
        // target.
        if (changeFrameCnt == Time.frameCount)
        {
            // 直近で切り替えがあったためスキップ
            return;
        }

        if(CurrentScene == eScene.HOME)
        {
            var home = GameObject.FindObjectOfType<UIHomeScene>();
            if (home != null)
            {
                home.IsTap = true;
            }
        }


        string baseSceneName = SceneManager.GetActiveScene().name;

        // CurrentScene and PrevScene change even when no load follows, as with None, which matches
        // no branch below.
        PrevScene = CurrentScene;

        //次のシーンが共通ベースシーンを使う場合
        CurrentScene = nextSceneId;

        changeFrameCnt = Time.frameCount;

        if (baseSceneName != OutGameBaseSceneName && nextSceneId < 0)
        {
            OutGameScene.SetReLoadSceneName(IdToSceneName(nextSceneId));
            SceneManager.LoadScene(OutGameBaseSceneName);
        }
        else if (baseSceneName == OutGameBaseSceneName && nextSceneId < 0)
        {
            LoadLevelAdditive(IdToSceneName(nextSceneId));
        }
        else if (nextSceneId > 0)
        {
            // Loads by enum name, e.g. SandBoxScene loads the scene "SandBoxScene".
            SceneManager.LoadScene(nextSceneId.ToString());
        }
    }

    private static string IdToSceneName(eScene id)
    {
        if (id < 0)
        {
            // Every negative enum value has an entry in sceneDic, so this lookup finds one for
            // each defined id.
            return sceneDic[id];
        }
        else
        {
            return id.ToString();
        }
    }

    private static eScene SceneNameToId(string name)
    {
        // Accepts either an enum name such as "HOME" or a scene name such as "UIHomeScene". An
        // unmatched name gives None, so ChangeScene(string) then updates the state without loading
        // anything.
        if (System.Enum.IsDefined(typeof(eScene), name))
        {
            return (eScene)System.Enum.Parse(typeof(eScene), name);
        }
        else
        {
            foreach (var item in sceneDic)
            {
                if (item.Value == name)
                {
                    return item.Key;
                }
            }
        }
        return eScene.None;
    }

    public static bool ExistOutGameScene()
    {
        var activeScene = SceneManager.GetActiveScene().name;

        // eScene.OutGameScene.ToString() is "OutGameScene", the same text as OutGameBaseSceneName.
        return activeScene == eScene.OutGameScene.ToString();
    }

    public static void ChangeScene(string name)
    {
        ChangeScene(SceneNameToId(name));
    }

    public static void BackFromGame()
    {
        // Checks run in order: the welcome tutorial flag wins over the game mode, and any mode
        // other than TRIAL or ALBUM returns to SINGLESKIN.
        if(!PlayerData.GetTutorialWelcome1())
        {
            //TUTORIAL 2-B 始了イベント
            TotalAnalytics.CustomEvent("UT_Client_Initialize", "step", "stepV2-4", TotalAnalytics.eType.All);
            ChangeScene(SceneChanger.eScene.WELCOME);
        }
        else if(GameInfomationManager.GameMode == PlayerData.eGameMode.TRIAL)
        {
            ChangeScene(SceneChanger.eScene.PICKUP);
        }
        else if (GameInfomationManager.GameMode == PlayerData.eGameMode.ALBUM)
        {
            ChangeScene(SceneChanger.eScene.SELECTMODE);
        }
        else
        {
            ChangeScene(SceneChanger.eScene.SINGLESKIN);
        }

    }
}
