/*
 * Lists every how-to-play entry from the HowToPlayMaster resource as HowToPlayParts rows and opens
 * the description popup for the tapped one. It also opens the tutorial popup and an intro
 * sequence. OnWorldOfLumines loads introPrefab with the canvas found in Start and sets the new
 * intro to tutorial mode. OnClose clears all menus; OnBack closes only this one.
 */
using UnityEngine;

public class HowToPlayListPopup : MonoBehaviour {
	[SerializeField]
	private GameObject contents;
	[SerializeField]
	private GameObject howToPlayPartsPrefab;

    [SerializeField]
	private GameObject introPrefab;

    GameObject canvasIntro;

    // Use this for initialization
	void Start () {

        // Looked up by name once here, so OnWorldOfLumines depends on Start having run;
        // GameObject.Find returns null when no active object has this name.
        canvasIntro = GameObject.Find("PopUpMenuCanvas");

		HowToPlayMaster master = Resources.Load<HowToPlayMaster>("Common/InternalMasterIntl/Popup/HowToPlayMaster");
		foreach(var howToPlay in master.HowToPlayList) {
            AddContents(howToPlay);
		}

		var recttForm    = contents.GetComponent<RectTransform>();
		recttForm.anchoredPosition = new Vector2(0, -10000);
	}

    /// <summary>
    /// Each row is created, given its entry and the tap handler, then parented under contents with
    /// local position and scale reset.
    /// </summary>
    private void AddContents(HowToPlayMaster.HowToPlay howToPlay) {
        GameObject assistObj = Instantiate(howToPlayPartsPrefab);
        var        assist    = assistObj.GetComponent<HowToPlayParts>();

        assist.Set(howToPlay, OnTaps);

        assistObj.transform.SetParent(contents.transform,false);
        assistObj.transform.localPosition = Vector2.zero;
        assistObj.transform.localScale    = Vector2.one;
    }

	private void OnTaps(HowToPlayMaster.HowToPlay howToPlay)
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadOptionHowToPlayDescriptionPopup(howToPlay);
    }

    public void OnTutorial()
    {
        PlaySoundManager.PlayOutGameSe (SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadTutorialPopup(false);
    }

    public void OnWorldOfLumines() {

        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);

        var intro = PrefabTools.LoadPrefab(introPrefab, canvasIntro).GetComponent<IntroPrefab>();
        intro.Mode = IntroPrefab.eMode.Tutorial;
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
