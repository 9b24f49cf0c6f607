/*
 * Settings submenu. Both close handlers play the negative sound and close either every popup or
 * only the top one, while OnOtherSetting opens the other-settings popup.
 */
using UnityEngine;

public class OptionMenuSettingsPopup : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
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

    public void OnOtherSetting()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.OtherSettings);
    }
}
