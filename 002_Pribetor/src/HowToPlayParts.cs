/*
 * One how-to-play list row: shows the entry title and, on click, passes that entry to tapCallBack;
 * repeated Set calls stack listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayParts : MonoBehaviour {
	[SerializeField]
	private Text titleText;
    [SerializeField]
    private Button button;

    public void Set(HowToPlayMaster.HowToPlay howToPlay, UnityEngine.Events.UnityAction<HowToPlayMaster.HowToPlay> tapCallBack) {
		titleText.text            = howToPlay.Title;
        button.onClick.AddListener(() => tapCallBack(howToPlay));
	}
}
