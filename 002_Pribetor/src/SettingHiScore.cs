/*
 * Shows a stored high score in the Text on this GameObject. The score is looked up by the current
 * package, mode and skin from GameInfomationManager, plus the level set in the inspector. Awake
 * fetches the Text so that Start can fill it once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingHiScore : MonoBehaviour {
	[SerializeField] bool isTest;
	[SerializeField] int testValue;
	[SerializeField] PlayerData.eGameLevel gameLevel;
	private Text hiScoreText;
	
	void Awake () {
 
		this.hiScoreText = GetComponent<Text>();

	}

	void Start () {
		
		int hiScore = GameInfomationManager.GetStatisticsDataAccess().GetHiscore( GameInfomationManager.PackageId,
		                                                                          GameInfomationManager.GameMode,
		                                                                          this.gameLevel,
		                                                                          GameInfomationManager.SkinId );
		// "{0:#,0}" groups thousands with the current culture's separator, so 1234567 shows as
		// "1,234,567" and 0 still shows as "0".
		string str = System.String.Format("{0:#,0}", hiScore );
		this.hiScoreText.text = str;
	}
	
}
