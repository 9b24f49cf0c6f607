/*
 * Holds one result sprite per skin of a package at a given difficulty and swaps the displayed
 * image by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultSkin : MonoBehaviour
{
	// 画像
	[SerializeField]
	private Image skinImage;

	// 画像のリスト
	private List<Sprite> spriteList = new List<Sprite>();

	public void SetSpriteList(int packageId, PlayerData.eGameLevel level)
	{
		// 対象パッケージのスキンリストを取ってくる
		var skinIdList = PackageManager.GetPackageSKilIdListByLevel(packageId, level);

		// スキンリストに渡されているIDのスキンの情報を取ってくる
		for (int i = 0; i < skinIdList.Count; i++)
		{
			// Each image name uses the skin's 1-based place in the list, so the third skin loads
			// resultskin_3. The list order therefore decides which sprite SetImage(n) shows; an
			// index past the end is ignored.
			var skin = SkinManager.GetSkin(skinIdList[i]);
			// 画像名を取ってくる
			var defImageName = string.Format("resultskin_{0}", i + 1);  // 初回表示用画像名
																		// スプライトリストにスキンのスプライトを追加していく
			this.spriteList.Add(AssetBundlePackageResouces.Skin.GetSprite(skin.Id, defImageName, AssetBundleSkin.eAtlasType.ResultSkin));
		}

		// 初期位置に入れる
		this.SetImage(0);
	}

	/// <summary>
	/// 現在の画像を入れ替える
	/// </summary>
	/// <param name="cnt"></param>
	public void SetImage(int cnt)
	{
		// カウント数が、現在のリストの数を超えていたらリターン
		if (this.spriteList.Count <= cnt) return;

		// スキンイメージに画像をセットしていく
		this.skinImage.sprite = this.spriteList[cnt];
	}
}
