/*
 * Enables the first N images of a row, where N is the lumi value stored in statistics for this
 * level and the current package, mode and skin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LumiGroupe : MonoBehaviour
{
    [SerializeField]
    private List<Image> lumiList;

    [SerializeField]
    private PlayerData.eGameLevel gameLevel;

    [SerializeField]
    private bool isTest;

    [SerializeField]
    private int testValue;

    private void Start()
    {
        int lumiGameMode = GameInfomationManager.GetStatisticsDataAccess().GetLumiGameMode(GameInfomationManager.PackageId, GameInfomationManager.GameMode, gameLevel, GameInfomationManager.SkinId);
        SetLumi(lumiGameMode);
    }

    private void SetLumi(int num)
    {
        int i = 0;
        foreach (Image lumi in lumiList)
        {
            // A value of zero or less hides every image, and a value above the list size shows
            // them all.
            lumi.enabled = i < num;
            i++;
        }
    }
}
