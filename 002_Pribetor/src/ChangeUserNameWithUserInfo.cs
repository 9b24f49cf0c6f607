/*
 * Lets the player view and edit their name by swapping between a display group and an input group.
 * Start fills both groups from PlayerData, and the edit button shows the input group. The save
 * button checks the text with CheckInputName before storing it. Invalid input plays the negative
 * sound, opens a dialog and leaves the input group open; valid input switches back to display and
 * passes the name to PlayerData.ChangePlayerName.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeUserNameWithUserInfo : MonoBehaviour {

    [SerializeField]
    private GameObject nameInputParts;
    [SerializeField]
    private Text       nameText;

    [SerializeField]
    private GameObject nameDisplayParts;
    [SerializeField]
    private InputField nameInputArea;

    // Use this for initialization
    void Start () {
        nameInputParts.SetActive  (false);
        nameDisplayParts.SetActive(true);

        SetViewName(PlayerData.GetPlayerName());
    }

    public void OnStartNameInputButton() {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        nameInputParts.SetActive(true);

        nameDisplayParts.SetActive(false);
    }
    public void OnSaveNameButton() {

        var nameErrorType = CheckInputName();

        // Any error returns early, so nothing is stored and the input group stays visible for
        // another try.
        if (nameErrorType != Global.NameErrorType.None) {
            PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
            switch (nameErrorType) {
                case Global.NameErrorType.ErrorNoName :
                    PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("ERROR_NO_NAME_TITLE"), LocalizeManager.Text("ERROR_NO_NAME_DESCRIPTION"), null);
                    break;
                case Global.NameErrorType.ErrorContainBlockWord :
                    PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("ERROR_CONTAIN_BLOCK_WORD_NAME_TITLE"), LocalizeManager.Text("ERROR_CONTAIN_BLOCK_WORD_NAME_DESCRIPTION"), null);
                    break;
                // Error values without their own case reuse the no-name title and description.
                default :
                    PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("ERROR_NO_NAME_TITLE"), LocalizeManager.Text("ERROR_NO_NAME_DESCRIPTION"), null);
                    break;
            }
            return;
        }

        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        nameInputParts.SetActive  (false);
        nameDisplayParts.SetActive(true);

        var inputStr = nameInputArea.text;
        // The stored record is rewritten only when this name differs from the current one.
        PlayerData.ChangePlayerName(inputStr);

        SetViewName(inputStr);
    }

    /// <summary>
    /// Writes the input field too, so reopening the editor starts from the current name.
    /// </summary>
    private void SetViewName(string _name) {
        nameText      .text = _name;
        nameInputArea .text = _name;
    }
	

    private Global.NameErrorType CheckInputName () {

        var nameStr = nameInputArea.text;

        // Null or empty text fails first; text of only spaces is not empty, so it goes on to the
        // block-word check.
        if(string.IsNullOrEmpty(nameStr)) {
            return Global.NameErrorType.ErrorNoName;
        } else if(BlockWordManager.Contains(nameStr)) {
            return Global.NameErrorType.ErrorContainBlockWord;
        } else {
            return Global.NameErrorType.None;
        }
    }
}
