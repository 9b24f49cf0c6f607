/*
 * Skins the in-game UI for the current package. Initialize picks the package by PackageId in ALBUM
 * mode and by SkinId otherwise. SetImage then loads each named sprite from that package into its
 * serialized Image, and every element of the square counter and equalizer arrays shares one
 * sprite. SetTextColor tints the listed texts. Initialize must run first, since both helpers read
 * package.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UiManager : SingletonMonoBehaviour<UiManager>
{
	// パッケージ情報
	PackageMaster.Package package;

	/// <summary>
	/// Each name constant is a sprite name looked up inside the current package, paired with the
	/// Image that receives it.
	/// </summary>
	const string gridImageName = "Bg_Space";
	[SerializeField]
	Image gridBgImage = null;
	const string guideImageName = "IMG_Guide";
	[SerializeField]
	Image guideImage = null;
	const string timeLineImageName = "IMG_Timeline";
	[SerializeField]
	Image timeLineImage = null;
	const string squareCountImageName = "IMG_Squarecount";
	[SerializeField]
	Image squareCountImage = null;
	const string playerBgImageName = "UI_Player_Back";
	[SerializeField]
	Image playerBgImage = null;
	const string enemyBgImageName = "UI_Enemy_Back";
	[SerializeField]
	Image enemyBgImage = null;
	const string clearGuageImageName = "UI_Enemy_Gauge_Charge";
	[SerializeField]
	Image clearGuageImage = null;
	const string clearGuageBgImageName = "UI_Enemy_Gauge_Back";
	[SerializeField]
	Image clearGuageBgImage = null;
	const string squareImageName = "UI_SquareGauge";
	/// <summary>
	/// The array sizes here are defaults that inspector data replaces, and every element must be
	/// assigned before SetImage runs.
	/// </summary>
	[SerializeField]
	Image[] squareCounter = new Image[2];
	const string equalizerImageName = "IMG_Equalizer";
	[SerializeField]
	Image[] equalizerImage = new Image[12];

	const string scoreBackName = "IMG_Score_Back";
	[SerializeField]
	Image scoreBack = null;
	

	[SerializeField]
	List<UnityEngine.UI.Text> changeColorTextList = new List<UnityEngine.UI.Text>();

	public void Initialize()
	{

		if(GameInfomationManager.GameMode == PlayerData.eGameMode.ALBUM)
		{
			package = PackageManager.GetPackage(GameInfomationManager.PackageId);
		}
		else
		{
			package = PackageManager.GetPackageBySkinId(GameInfomationManager.SkinId);
		}
		// アセットバンドルからスプライトを取得
		SetImage();

		// テキストの色を変更
		SetTextColor();

	}



	private void SetImage()
	{	
		string assetBundleName = package.PackageName + "_InGame";

		// Sprites are fetched by package id, so the same names resolve to different art for each
		// package.
		gridBgImage.sprite = AssetBundlePackageResouces.GetSprite(package.Id, gridImageName);
		guideImage.sprite = AssetBundlePackageResouces.GetSprite(package.Id, guideImageName);
		timeLineImage.sprite = AssetBundlePackageResouces.GetSprite(package.Id, timeLineImageName);
		squareCountImage.sprite = AssetBundlePackageResouces.GetSprite(package.Id, squareCountImageName);
		playerBgImage.sprite = AssetBundlePackageResouces.GetSprite(package.Id, playerBgImageName);
		enemyBgImage.sprite = AssetBundlePackageResouces.GetSprite(package.Id, enemyBgImageName);
		clearGuageImage.sprite = AssetBundlePackageResouces.GetSprite(package.Id, clearGuageImageName);
		clearGuageBgImage.sprite = AssetBundlePackageResouces.GetSprite(package.Id, clearGuageBgImageName);
		scoreBack.sprite = AssetBundlePackageResouces.GetSprite(package.Id, scoreBackName);


		for(int cnt=0; cnt<squareCounter.Length; cnt++)
		{
			squareCounter[cnt].sprite = AssetBundlePackageResouces.GetSprite(package.Id, squareImageName);
		}

		for(int cnt=0; cnt<equalizerImage.Length; cnt++)
		{
			equalizerImage[cnt].sprite = AssetBundlePackageResouces.GetSprite(package.Id, equalizerImageName);
		}
		
	}
	
	private void SetTextColor()
	{
		Color markColor;
		// Package 1 tints the texts cyan, and all other packages use white.
		if(package.Id == 1)
		{
			markColor = new Color32(0, 255, 255, 255);
		}
		else if(package.Id == 2)
		{
			markColor = new Color32(255, 255, 255, 255);
		}
		else
		{
			markColor = new Color32(255, 255, 255, 255);
		}

		// Applies the one chosen color to every listed text.
		for(int cnt=0; cnt<changeColorTextList.Count; cnt++)
		{
			changeColorTextList[cnt].color = markColor;
		}

	}
}
