/*
 * One help list row: shows the entry's title and passes that entry to tapCallBack on click; each
 * Set call adds another listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpParts : MonoBehaviour {
	[SerializeField]
	private Text titleText;
    [SerializeField]
    private Button button;

    public void Set(HelpMaster.Help help, UnityEngine.Events.UnityAction<HelpMaster.Help> tapCallBack) {
		titleText.text            = help.Title;
        button.onClick.AddListener(() => tapCallBack(help));
	}
}
