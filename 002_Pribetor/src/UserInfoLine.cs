/*
 * Formats one label and value row of the user info list and alternates its background tint by row
 * number.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoLine : MonoBehaviour {

	[SerializeField]
	private Image bgImage;

	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text valueText;

	private Color evenColor = new Color (1, 1, 1, 0);
	private Color oddColor = new Color (1, 1, 1, 0.15f);

	public void SetValue( string title, System.TimeSpan val, int listCount) {
		int days = val.Days;
		int hours = val.Hours;
		int minutes = val.Minutes;

		// Days are folded into the hour count and seconds are dropped: 1 day 3 h 5 min gives
		// 27:05.
		SetValue (title, string.Format("{0}:{1:D2}", days * 24 + hours, minutes), listCount);
	}

	public void SetValue( string title, long val, int listCount ) {
		SetValue (title, string.Format ("{0:#,0}", val), listCount);
	}

	public void SetValue( string title, string val, int listCount ) {
		titleText.text = LocalizeManager.Text (title);
		valueText.text = val;

		// Even counts get a fully transparent white and odd counts a 15% white, which gives
		// striped rows.
		if (listCount % 2 == 0) {
			bgImage.color = evenColor;
		} else {
			bgImage.color = oddColor;
		}
	}
}
