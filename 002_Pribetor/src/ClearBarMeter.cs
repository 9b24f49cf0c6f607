/*
 * Shows how many skins of one game level have been cleared as a row of lamps, with the best clear
 * rate as text. Awake blanks the bar and reads the level's skin count into skinNum. Start then
 * reads the best statistics for the current package, mode and skin and redraws the bar. The Awake
 * call to SetBar runs while skinNum is still zero, so it only hides everything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClearBarMeter : MonoBehaviour
{
	[SerializeField]
	private bool isTest;

	[SerializeField]
	private int testValue;

	[SerializeField]
	private PlayerData.eGameLevel gameLevel;

	[SerializeField]
	private Text clearRateText;

	[SerializeField]
	private List<GameObject> light1;

	[SerializeField]
	private List<GameObject> light2;

	[SerializeField]
	private List<GameObject> lightBackGround;

	private int skinNum;

	private void Awake()
	{
		SetBar(0);
		skinNum = GameInfomationManager.GetSkinCount(GameInfomationManager.PackageId, gameLevel);
	}

	private void Start()
	{
		int clearRate = GameInfomationManager.GetStatisticsDataAccess().BestClearRate(GameInfomationManager.PackageId, GameInfomationManager.GameMode, gameLevel, GameInfomationManager.SkinId);
		int clearSkinNum = GameInfomationManager.GetStatisticsDataAccess().BestClearSkinNo(GameInfomationManager.PackageId, GameInfomationManager.GameMode, gameLevel, GameInfomationManager.SkinId);
		clearRateText.text = clearRate.ToString();
		SetBar(clearSkinNum);
	}

	private void SetBar(int clearSkinNum)
	{
		foreach (GameObject item in light1)
		{
			item.SetActive(false);
		}
		foreach (GameObject item in light2)
		{
			item.SetActive(false);
		}
		// Background slots shown are min(light1.Count, skinNum); e.g. 6 lamps and 4 skins show
		// slots 0 to 3.
		int backGroundNum = light1.Count;
		if (backGroundNum > skinNum)
		{
			backGroundNum = skinNum;
		}
		for (int i = 0; i < lightBackGround.Count; i++)
		{
			lightBackGround[i].SetActive(i < backGroundNum);
		}
		// Lit lamps are capped by skinNum rather than by list size, so light1 and light2 need at
		// least skinNum entries; e.g. skinNum 4 and clearSkinNum 9 light indices 0 to 3, while
		// zero or a negative count lights none.
		int litNum = clearSkinNum;
		if (litNum >= skinNum)
		{
			litNum = skinNum;
		}
		for (int j = 0; j < litNum; j++)
		{
			light1[j].SetActive(true);
			light2[j].SetActive(true);
		}
	}
}
