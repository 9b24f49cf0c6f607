/*
 * Lets the player pick Japanese or English, highlighting the choice by tinting two images, and
 * applies it only after a confirmation popup. Start seeds the pending choice from the current
 * language, each select button overwrites it and recolors the images, and OnApplyButton opens the
 * quit confirmation whose callback loads the dictionary for the pending language.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionMenuLanguagePopup : MonoBehaviour
{
    [SerializeField]
    private Image imageJ;

    [SerializeField]
    private Image imageE;

    [SerializeField]
    private Color selectColor;

    [SerializeField]
    private Color noSelectColor;

    /// <summary>
    /// Pending choice. It is not applied until the confirmation callback in OnApplyButton reads it.
    /// </summary>
    private SystemLanguage selectLang;

    // Use this for initialization
    void Start()
    {
        SetLang(LocalizeManager.GetCurrentLang());
    }

    public void OnSelectE()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        SetLang(SystemLanguage.English);
    }

    public void OnSelectJ()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        SetLang(SystemLanguage.Japanese);
    }

    private void SetLang(SystemLanguage lang)
    {
        selectLang = lang;
        // Any language other than Japanese highlights the English image. For example, a current
        // language of French shows English as selected, while selectLang still holds French until
        // a button is pressed.
        switch (lang)
        {
            case SystemLanguage.Japanese:
                imageJ.color = selectColor;
                imageE.color = noSelectColor;
                break;
            default:
                imageJ.color = noSelectColor;
                imageE.color = selectColor;
                break;
        }
    }

    public void OnClose()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        PopupMenuLoader.CloseMenuesAll();
    }

    public void OnApplyButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        // The lambda reads selectLang when the confirmation runs, not when the popup opens.
        PopupMenuLoader.LoadOptionQuitPopup(
            LocalizeManager.Text("OPTION_LANGUAGE_QUIT"),
            () => { LocalizeManager.LoadDictionary(selectLang); },
            null
        );
    }

    public void OnBackButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        PopupMenuLoader.CloseTopMenu();
    }
}
