/*
 * Serves default ranking rows from a master asset kept in a static field, loading it on first use
 * and filtering the rows by game mode. Initialize reports whether the asset could be obtained, and
 * GetDefaultRankingData calls it itself when nothing is loaded yet.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefaultRankingManager
{
    [SerializeField]
    static DefaultRankingMaster defaultRankingMaster;

    public static bool Initialize()
    {
        defaultRankingMaster = AssetBundleResouces.GetDefaultRankingMaster();

        return defaultRankingMaster != null;
    }

    /// <summary>
    /// デフォルトランキングデータを取得
    /// </summary>
    /// <returns></returns>
    public static List<DefaultRankingMaster.DefultRankingData> GetDefaultRankingData(int id, PlayerData.eGameMode gameMode,PlayerData.eGameLevel gameLevel)
    {
        // Lazy load, so callers need not call Initialize beforehand.
        if (defaultRankingMaster == null)
        {
            Initialize();
        }

        if(gameMode == PlayerData.eGameMode.ALBUM)
        {
            return defaultRankingMaster.DefultRankingDataList.FindAll(x => x.PackageId == id && x.GameLevel == gameLevel && x.GameMode == gameMode);
        }
        else if(gameMode == PlayerData.eGameMode.SINGLE_SKIN)
        {
            return defaultRankingMaster.DefultRankingDataList.FindAll(x => x.SkinId == id && x.GameMode == gameMode);
        }
        // Modes other than ALBUM and SINGLE_SKIN get null rather than an empty list.
        return null;
    }
}
