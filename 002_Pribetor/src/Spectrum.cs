/*
 * Holds spectrum sliders; Initialize returns early when quality is set to Sd.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spectrum : MonoBehaviour
{
	[SerializeField]
	Slider[] spectrum;

	public void Initialize()
	{
		if (UserSettings.data.quality == UserSettings.eQuality.Sd) {
			return;
		}
	}
}
