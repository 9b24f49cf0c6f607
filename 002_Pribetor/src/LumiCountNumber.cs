/*
 * Caches this object's Text in Awake, then shows total collected lumi against the maximum, as
 * "collected/max", once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LumiCountNumber : MonoBehaviour {

    #region 変数

    private Text lumiNumberText;

    #endregion

    #region 関数

    private void Awake()
    {
        lumiNumberText = this.GetComponent<Text>();
    }

    private void Start()
    {
        StatisticsDataAccess statisticsDataAccess = GameInfomationManager.GetStatisticsDataAccess();
        lumiNumberText.text = string.Format("{0}/{1}", statisticsDataAccess.GetAllLumi().ToString(), AchievementManager.GetMaxLumiCount().ToString());
    }
    #endregion
}
