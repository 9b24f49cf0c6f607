/*
 * Shows the round number from GameInfomationManager when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Round : MonoBehaviour
{
    [SerializeField] Text RoundNumText;

    void Start()
    {
        // The display stays visible only in single-skin mode or at endless level. The number is
        // still written when the display is hidden.
        if (GameInfomationManager.GameMode != PlayerData.eGameMode.SINGLE_SKIN && GameInfomationManager.GameLevel != PlayerData.eGameLevel.ENDLESS)
        {
            this.gameObject.SetActive(false);
        }
        SetRoundNum(GameInfomationManager.RoundNum);
    }

    public void SetRoundNum(int roundNum)
    {
        RoundNumText.text = roundNum.ToString();
    }
}
