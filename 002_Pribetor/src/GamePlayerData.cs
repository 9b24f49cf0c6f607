/*
 * Fills the name Text from PlayerData.GetPlayerName when the component starts. Calling Initialize
 * again refreshes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayerData : MonoBehaviour
{
    [SerializeField] private Text    nameText;
    [SerializeField] private Image   charaImage;

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        SetPlayerName();
    }

    private void SetPlayerName()
    {
        nameText.text = PlayerData.GetPlayerName();
    }
}
