/*
 * Writes the round count stored in statistics for the endless level of the current package, mode
 * and skin into a text field at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundCount : MonoBehaviour
{
    [SerializeField]
    private Text roundNumberText;

    private void Start()
    {
        SetRoundNumber();
    }
    
    private void SetRoundNumber()
    {
        int roundNum = GameInfomationManager.GetStatisticsDataAccess().GetRoundNum(GameInfomationManager.PackageId, GameInfomationManager.GameMode, PlayerData.eGameLevel.ENDLESS, GameInfomationManager.SkinId);
        roundNumberText.text = roundNum.ToString();
    }
    
}
