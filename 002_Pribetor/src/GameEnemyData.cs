/*
 * Sets up the enemy side's ClearCondition from a skin detail's per-sequence clear counts. It also
 * forwards save, restore and skin-clear calls to that condition. In album mode, the detail is
 * looked up by the given skin id. Otherwise the id comes from GameSkinManager's current skin
 * detail.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEnemyData : MonoBehaviour
{
    [SerializeField] private Text       nameText;
    [SerializeField] private Image      charaImage;
    [SerializeField] private ClearCondition  clearCondition;

    public void Initialize(int skinId)
    {
        SetSkinData(skinId);
    }
       

    public void SetSkinData(int skinId)
    {
        SkinDetailMaster.SkinDetail skinDetail;
        if (GameInfomationManager.GameMode == PlayerData.eGameMode.ALBUM)
        {
            var skin = SkinManager.GetSkin(skinId);
            skinDetail = SkinManager.GetSkinDetailBySkinId(skinId);
        }
        else
        {
            skinDetail = SkinManager.GetSkinDetail(SingletonMonoBehaviour<GameSkinManager>.Instance.CurrentSkinDetailId);
        }

        // Initialize must come first, because SetClearNum adds to the skin total instead of
        // replacing it.
        clearCondition.Initialize();
        clearCondition.SetClearNum(skinDetail.SequenceClearNumList);
    }

    public void SetPlayerName(string name)
    {
        nameText.text = name;
    }

    public string Serialize()
    {
        return clearCondition.Serialize();
    }

    public void Deserialize(string json, int skinId)
    {
        // Rebuilds the condition from the skin first. The saved JSON then overwrites its counters
        // and quota list.
        Initialize(skinId);
        clearCondition.Deserialize(json);
    }

    public void NextSkinClear()
    {
        clearCondition.NextSkinClear();
    }

    public bool IsSkinClear()
    {
        return clearCondition.IsSkinClear();
    }

}
