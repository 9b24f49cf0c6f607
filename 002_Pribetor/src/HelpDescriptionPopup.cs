/*
 * Shows one help entry's localized title, description and atlas image, filled by Set. The flag
 * passed to Set decides whether OnClose clears every menu or returns to the first one, while
 * OnBack pops only this popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpDescriptionPopup : MonoBehaviour {
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text descriptionText;
	[SerializeField]
	private Image    image;
	
    private bool     isCloseMenuesAll = true;

    // Use this for initialization
	void Start () {

	}
    
    public void Set(HelpMaster.Help help, bool isCloseMenuesAll = true)
    {
        titleText      .text = help.Title;
        descriptionText.text = help.HelpDescription;
        this.isCloseMenuesAll = isCloseMenuesAll;

        SetImage(help.ImageName);
    }

	void SetImage(string name) {
		Sprite sprite = AtlasCache.GetAtlasSprite(Global.helpAtlasImage, name, AtlasCache.eType.Help);
		// A missing sprite leaves the image with whatever sprite it already had.
		if (sprite == null) {
			return;
		}
		image.sprite = sprite;
	}

	public void OnClose()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        if(isCloseMenuesAll) {
            PopupMenuLoader.CloseMenuesAll();
        } else {
            PopupMenuLoader.CloseMenuesToFirst();
        }
	}

	public void OnBack()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        PopupMenuLoader.CloseTopMenu();
    }
}
