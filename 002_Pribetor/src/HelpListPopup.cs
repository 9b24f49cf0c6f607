/*
 * Builds a list of help entries from the HelpMaster resource, one HelpParts row per entry, and
 * opens a description popup for the tapped entry. SetBackButton shows or hides the back button and
 * sets the flag passed on to each description popup. OnClose closes all menus when the back button
 * is visible and only this popup otherwise.
 */
using UnityEngine;

public class HelpListPopup : MonoBehaviour {
	[SerializeField]
	private GameObject contents;
	[SerializeField]
	private GameObject helpPartsPrefab;
    [SerializeField]
    private GameObject backButton;

    /// <summary>
    /// Handed to every description popup opened from here; true makes that popup's close button
    /// clear all menus.
    /// </summary>
    private bool       isDescriptionCloseMenuesAll = true;

	void Start () {
		HelpMaster master = Resources.Load<HelpMaster>("Common/InternalMasterIntl/Popup/HelpMaster");
		foreach(var help in master.HelpList) {
            AddContents(help);
		}

		var recttForm    = contents.GetComponent<RectTransform>();
		recttForm.anchoredPosition = new Vector2(0, -10000);
	}

    private void AddContents(HelpMaster.Help help) {
        GameObject assistObj = Instantiate(helpPartsPrefab);
        var        assist    = assistObj.GetComponent<HelpParts>();

        assist.Set(help, OnTaps);

        // With false the row keeps its local transform values rather than its world placement;
        // position and scale are then reset under contents.
        assistObj.transform.SetParent(contents.transform,false);
        assistObj.transform.localPosition = Vector2.zero;
        assistObj.transform.localScale    = Vector2.one;
    }

	private void OnTaps(HelpMaster.Help help)
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadOptionHelpDescriptionPopup(help, isDescriptionCloseMenuesAll);
    }

	public void OnClose()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        if(backButton.activeSelf) {
            PopupMenuLoader.CloseMenuesAll();
        } else {
            PopupMenuLoader.CloseTopMenu();
        }
    }

    public void OnBack()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        PopupMenuLoader.CloseTopMenu();
    }

    public void SetBackButton (bool isActive, bool isDescriptionCloseMenuesAll = true) {
        backButton    .SetActive(isActive);
        this.isDescriptionCloseMenuesAll = isDescriptionCloseMenuesAll;
    }
}
