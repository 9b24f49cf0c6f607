/*
 * Builds an API request. The constructor hands its six arguments to the base class's
 * RequestParamConvert, and apiId identifies the call with the fixed string "1". The nested
 * ResponseData declares the fields read back: two integer versions and a TestData payload.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アプリケーション情報APIクラス
/// </summary>
public class AppData : BaseAPI<AppData.ResponseData>
{

	public AppData(
		int userId, 
		string name,
		bool sex, 
		List<List<int>> friends,
		Dictionary<string, Dictionary<string, int>> tekitou,
		AAAAData.ResponseData aaaaData
		) :base()
	{
		RequestParamConvert<AppData>(
			userId,
			name,
			sex,
			friends, 
			tekitou,
			aaaaData
		);
	}

	/// <summary>
	/// APIIDの取得
	/// </summary>
	public override string apiId
	{
		get { return "1"; }
	}




	//--------------------------レスポンス用--------------------------
	public class ResponseData : ResponseDataBase
	{
		// アプリバージョン
		public int appVersion;

		// アセットバージョン
		public int assetVersion;

		// テスト用
		public TestData.ResponseData test;


	}


}
