/*
 * On Awake, fills this object's Text with the localized string for localizeId. Without a Text it
 * does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour {

    [SerializeField]
    private string localizeId;
	
    private void Awake()
    {
		var text = this.gameObject.GetComponent<Text>();
		if (text == null)
        {
			return;
		}
		text.text = LocalizeManager.Text(localizeId);
	}

}
