/*
 * Fills a reusable dialog in one of three layouts and runs the stored callback for the pressed
 * button. SetMessage shows only the left button, labelled "OK"; the SetMessageSelectButton
 * overloads show both, with fixed "No"/"Yes" labels or labels from the caller. OnCancelClick runs
 * the left callback, plays the negative sound and closes the top menu, while OnSuccessClick only
 * runs the right callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogPopup : MonoBehaviour {
    [SerializeField]
    private Text     titleText;
    [SerializeField]
    private Text     messageText;

    [SerializeField]
    private Text     noText;
    [SerializeField]
    private GameObject     noObject;
    [SerializeField]
    private Text     yesText;
    [SerializeField]
    private GameObject     yesObject;

    private UnityAction noAction;
    private UnityAction yesAction;

    public void SetMessage(string title, string message, UnityAction cb = null)
    {
        titleText.text   = title;
        messageText.text = message;

        // The single OK button uses the no slot, so cb runs from OnCancelClick.
        noAction = cb;

        noText   .text   = "OK";
        noObject .SetActive(true);
        yesObject.SetActive(false);
        
        SetAndroidBack();
    }

    public void SetMessageSelectButton(string title, string message, UnityAction noCallBack = null, UnityAction yesCallBack = null)
    {
        titleText  .text = title;
        messageText.text = message;
        
        noAction  = noCallBack;
        yesAction = yesCallBack;
        
        noText    .text  = "No";
        noObject  .SetActive(true);
        yesText   .text  = "Yes";
        yesObject .SetActive(true);

        SetAndroidBack();
    }

    public void SetMessageSelectButton(string title, string message, string bunttonA, string buttonB, UnityAction ButtonACallBack, UnityAction ButtonBCallBack)
    {
        titleText  .text = title;
        messageText.text = message;
        
        // Button A takes the no slot and button B the yes slot, so A is handled by OnCancelClick
        // and B by OnSuccessClick.
        noAction  = ButtonACallBack;
        yesAction = ButtonBCallBack;

        noText    .text  = bunttonA;
        noObject  .SetActive(true);
        yesText   .text  = buttonB;
        yesObject .SetActive(true);

        SetAndroidBack();
    }

    private void SetAndroidBack() {
    }

    public void OnCancelClick()
    {
        if(noAction != null)
        {
            noAction();
            // Cleared after running, so a later click on this instance finds no callback.
            noAction = null;
        }

        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        PopupMenuLoader.CloseTopMenu();
    }

    public void OnSuccessClick()
    {
        // With no callback set nothing happens, not even a sound; this handler does not close the
        // popup, so any closing is up to yesAction.
        if(yesAction != null)
        {
            PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
            yesAction();
            yesAction = null;
        }
    }
}
