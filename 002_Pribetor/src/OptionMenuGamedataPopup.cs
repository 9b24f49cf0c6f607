/*
 * Option screen for the cloud save setting and for restoring data. The toggle mirrors PlayerData's
 * flag, and changing it stores the new value. When cloud save ends up on, it starts a backup
 * through AlletraCloud and logs an analytics event. The download button asks AlletraCloud to
 * restore user data.
 */
using UnityEngine;
using UnityEngine.UI;
using Mobcast.Coffee.UI;

public class OptionMenuGamedataPopup : MonoBehaviour {
    [SerializeField]
    private CompositeToggle activeCloudSaveToggle;

    // Use this for initialization
    void Start () {
        // The stored value is copied before the listener is added, so this sync cannot reach
        // OnActiveCloudSaveButton.
        if(activeCloudSaveToggle.booleanValue != PlayerData.GetIsActiveCloudSave()) {
            activeCloudSaveToggle.booleanValue = PlayerData.GetIsActiveCloudSave();
        }

        activeCloudSaveToggle.onValueChanged.AddListener(OnActiveCloudSaveButton);

        activeCloudSaveToggle      .enabled = true;
    }

	public void OnClose()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        PopupMenuLoader.CloseMenuesAll();
	}

    public void OnBack()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        PopupMenuLoader.CloseTopMenu();
    }

    public void OnActiveCloudSaveButton(int isOn)
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        // 1 means on and any other value off; if the flag was already on, a backup still starts.
        PlayerData.ChangeIsActiveCloudSave(isOn == 1);

        if(PlayerData.GetIsActiveCloudSave()){
            SingletonMonoBehaviour<AlletraCloud>.Instance.DataBackUp(false);
            TotalAnalytics.CustomEvent("UT_Client_DataUpload", "upload", true, TotalAnalytics.eType.All);
        }
    }

    public void OnGameDataDownloadButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        //復元処理
        SingletonMonoBehaviour<AlletraCloud>.Instance.UserDataRestore();
    }
}
