/*
 * Shows one how-to-play entry's localized title, description and atlas image, filled by Set.
 * OnClose always clears every menu; OnBack pops only this popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayDescriptionPopup : MonoBehaviour {
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text descriptionText;
	[SerializeField]
	private Image    image;

    // Use this for initialization
	void Start () {

	}
    
    public void Set(HowToPlayMaster.HowToPlay howToPlay)
    {
        titleText      .text = howToPlay.Title;
        descriptionText.text = howToPlay.HowToPlayDescription;

        SetImage(howToPlay.ImageName);
    }

	void SetImage(string name) {
		Sprite sprite = AtlasCache.GetAtlasSprite(Global.howToPlayAtlasImage, name, AtlasCache.eType.HowToPlay);
		// A missing sprite leaves the image's current sprite in place.
		if (sprite == null) {
			return;
		}
		image.sprite = sprite;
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
}
