/*
 * Shows and stores two user settings, block moving speed and quality, through two toggle controls.
 * Start copies the saved enum values into the toggles' indices. Each Change handler casts the
 * index back to the enum and saves the settings file at once, so OnSet only closes the popup and
 * saves nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Mobcast.Coffee.UI;

public class OptionMenuOthersSettingPopup : MonoBehaviour
{
    [SerializeField]
    private CompositeToggle blockMovingSpeed;

    [SerializeField]
    private CompositeToggle qualitySelect;

    private void Start()
    {
        blockMovingSpeed.indexValue = (int)UserSettings.data.blockMovingSpeed;
        qualitySelect.indexValue = (int)UserSettings.data.quality;
    }

    public void ChangeBlockMovingSpeed(int index)
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        // A C# enum cast does not range-check, so the toggle's index order must match the enum's
        // value order.
        UserSettings.data.blockMovingSpeed = (UserSettings.eBlockMovingSpeed)index;
        UserSettings.SaveFile();
    }

    public void ChangeQuality(int index)
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        UserSettings.data.quality = (UserSettings.eQuality)index;
        UserSettings.SaveFile();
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

    public void OnSet()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.CloseTopMenu();
    }
}
