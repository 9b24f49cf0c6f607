/*
 * Runs a debug popup that shows device details and lets a tester edit the sandbox base score. It
 * also unlocks content or wipes saved data. The skin unlock and the data wipe both finish with
 * GlobalInitializer.ReStart so the game reloads with the changed state. The avatar and achievement
 * unlocks instead report in resultText and leave the game running.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DebugModePopup : MonoBehaviour
{
    [SerializeField]
    private Text resultText;

    [SerializeField]
    private InputField baseScore;

    [SerializeField]
    private Text SystemInfoText;

    [SerializeField]
    private Text ModeText;

    [SerializeField]
    private GameObject DebugModeObj;

    // Use this for initialization
    void Start()
    {
        // Fills the field with the score already in effect, so editing starts from the current
        // value.
        baseScore.text = SandBox.testBaseScore.ToString();

        string SystemInfo = "";
        SystemInfo += "operatingSystem : " + UnityEngine.SystemInfo.operatingSystem + "\n";
        SystemInfo += "processorCount : " + UnityEngine.SystemInfo.processorCount + "\n";
        SystemInfo += "processorFrequency : " + UnityEngine.SystemInfo.processorFrequency + "\n";
        SystemInfo += "systemMemorySize : " + UnityEngine.SystemInfo.systemMemorySize + "\n";

        SystemInfoText.text = SystemInfo;

        // Hides the debug object on start, whatever its state in the scene.
        DebugModeObj.SetActive(false);
    }

    private void OnEnable()
    {
        // This runs on every enable, so the text follows the current quality setting and not the
        // one at load time.
        ModeText.text = "負荷モード : " + UserSettings.data.quality.ToString();
    }

    public void OnClickAllDifficultyUnLockButton()
    {
    }

    /// <summary>
    /// 全スキン開放ボタン押下時
    /// </summary>
    public void OnClickAllSkinUnLockButton()
    {
        // Loads the skin data before the loop below writes unlocks to it.
        SkinManager.LoadFile();

        foreach (var purchase in PurchaseManager.GetPurchaseList())
        {
            //課金有効
            PurchaseManager.SetPaied(purchase);
        }

        foreach (var package in PackageManager.GetValidPackageList())
        {
            //パッケージ内スキンを解放する
            List<int> idList = PackageManager.GetPackgaeAllSkinId(package.Id);
            // Unlocks every skin id of every valid package; an id shared by two packages is just
            // set twice.
            for (int i = 0; i < idList.Count; i++)
            {
                SkinManager.SetUnlocked(idList[i]);
            }
        }

        //リスタートする
        GlobalInitializer.ReStart();
    }

    public void OnClickAllAvatarUnLockButton()
    {
        AvatarMaster avatarMaster = AvatarManager.GetAvatarMaster();
        for (int i = 0; i < avatarMaster.AvatarList.Count; i++)
        {
            // Registers each avatar at its MinLevel, passing 0 and true for the last two
            // arguments.
            PlayerData.RegisterAvatar(avatarMaster.AvatarList[i].AvatarId, avatarMaster.AvatarList[i].MinLevel, 0, true);
        }
        resultText.text = "全てのアバター開放";
    }

    public void OnClickAllAchievementUnLockButton()
    {
        List<int> list = AchievementManager.GetSortedAllAchievement();
        for (int i = 0; i < list.Count; i++)
        {
            AchievementManager.SetAchieve(list[i]);
        }
        // Saves once after all achievements are set, not once per achievement.
        AchievementManager.SaveState();

        resultText.text = "全てのアチーブメント達成";
    }

    public void OnClickDeletePlayData()
    {
        //フォルダ確認
        DirectoryInfo directoryInfo = new DirectoryInfo(Application.persistentDataPath);
        // GetFiles is not recursive, so only top-level files are removed and subfolders stay.
        foreach (FileInfo file in directoryInfo.GetFiles())
        {
            //配信情報用のファイルは消さない
            if (Global.downloadVersionFilePath == file.FullName)
            {
                // The check compares full paths exactly, so only the file at
                // Global.downloadVersionFilePath survives.
                continue;
            }

            //ファイルを消す
            file.Delete();
        }

        //プレイデータを削除したらリロード
        GlobalInitializer.ReStart();
    }

    public void OnInValue(string score)
    {
        // Empty input is ignored, so clearing the field keeps the last score.
        if (score.Length <= 0)
            return;

        // Int32.Parse throws on text such as "12a" or on values above 2147483647, and then the
        // score is not changed.
        SandBox.testBaseScore = System.Int32.Parse(score);
    }

    public void OnClickDebugMode(bool value)
    {
    }
}
