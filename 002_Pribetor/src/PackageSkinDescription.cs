/*
 * One row of the package skin list: it shows the row's position, the skin's display name and the
 * detail text of that skin's BGM, found by skin id and then by BgmId.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackageSkinDescription : MonoBehaviour
{
    [SerializeField]
    private Text listNumber;

    [SerializeField]
    private Text skinNameText;

    [SerializeField]
    private Text soundNameText;

    public void SetSkin(int listNum, int skinId)
    {
        listNumber.text = listNum.ToString();
        SkinMaster.Skin skin = SkinManager.GetSkin(skinId);
        skinNameText.text = skin.DisplayName.ToString();
        SoundMaster.Sound sound = SoundManager.GetSound(skin.BgmId);
        soundNameText.text = sound.Detail;
    }
}
