/*
 * On a button press, selects single-skin mode with skin 1 and opens the Game scene.
 */
using UnityEngine;

public class TestSingleSKinMode : MonoBehaviour
{
    public void OnButton()
    {
        GameInfomationManager.GameMode = PlayerData.eGameMode.SINGLE_SKIN;
        GameInfomationManager.SkinId = 1;
        SceneChanger.ChangeScene(SceneChanger.eScene.Game);
    }
}
