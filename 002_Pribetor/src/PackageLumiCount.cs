/*
 * Shows the lumi a player has earned in a package against the maximum its achievements give, as
 * "earned/max", for example "3/10".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ルミ獲得数　x/y.
/// </summary>
public class PackageLumiCount : MonoBehaviour
{
    [SerializeField]
    private Text lumiText;

    /// <summary>
    /// パッケージIDからルミ数の取得.
    /// </summary>
    /// <param name="packageId">パッケージID.</param>
    public void SetLumiNumByPackageId(int packageId)
    {
        //実績からもらえる最大のルミ数
        int maxLumiNum = AchievementManager.GetTotalPackageLumi(packageId);

        //ユーザーが獲得したルミ数
        int getLumiNum = GameInfomationManager.GetStatisticsDataAccess().GetPackageLumi(packageId);

        //x/y形式でテキストに格納
        lumiText.text = string.Format("{0}/{1}", getLumiNum, maxLumiNum);
    }
}
