/*
 * On Start, hooks the positive out-of-game sound effect to the click event of the Button on the
 * same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
	void Start()
	{	
		var button = this.GetComponent<UnityEngine.UI.Button>();
		button.onClick.AddListener(this.OnTapPositiveSE);
	}

	/// <summary>
	/// クリック音
	/// </summary>
	public void OnTapPositiveSE()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
	}
}
