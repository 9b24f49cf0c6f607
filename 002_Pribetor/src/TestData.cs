/*
 * Describes a server API with id "2" whose request body is a one-field JSON object built from a
 * user id. Its nested response type covers many field shapes, from plain strings and int lists to
 * dictionaries keyed by enum values that hold lists and other response objects, and several of
 * them are prefilled with sample entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestData : BaseAPI<TestData.ResponseData> 
{
	public override string apiId { get { return "2"; } }
	
	public TestData(int userId = 0)
	{
		// The id is concatenated unquoted, so new TestData(1000) gives {"userId":1000} and the
		// default argument gives {"userId":0}.
		requestParam = "{\"userId\":" + userId + "}";
	}

	#region ResponseData
	public class ResponseData : ResponseDataBase
	{
		public string aaaaa;
		public string bbbbb;
		public List<int> list;

		public List<List<int>> listListInt;

		public List<List<AAAAData.ResponseData>> listListAAAA;

		public Dictionary<int, int> dicInt;
		public Dictionary<string, object> dic;

		public enum ENUM
		{
			AAAA = 1,
			BBBB = 2,
		}
		/// <summary>
		/// Field initializers run on construction, so every new response object starts with these
		/// two entries.
		/// </summary>
		public Dictionary<ENUM, int> enumDic = new Dictionary<ENUM, int>()
		{
			{ ENUM.AAAA, 22222 },
			{ ENUM.BBBB, 44444 },
		};

		public Dictionary<string, List<int>> dicList = new Dictionary<string, List<int>>()
		{
			{ "11111", new List<int>(){ 1, 2 } },
			{ "33333", new List<int>(){ 3, 4 } },
		};

		public Dictionary<string, Dictionary<string, string>> dicDic = new Dictionary<string, Dictionary<string, string>>()
		{
		};

		public Dictionary<string, AAAAData.ResponseData> dicAAA = new Dictionary<string, AAAAData.ResponseData>()
		{
		};

		public Dictionary<string, ENUM> dicEnum = new Dictionary<string, ENUM>()
		{
		};

		public Dictionary<ENUM, AAAAData.ResponseData> enumDicClass = new Dictionary<ENUM, AAAAData.ResponseData>()
		{
			{ ENUM.AAAA, new AAAAData.ResponseData() },
			{ ENUM.BBBB, new AAAAData.ResponseData() },
		};

		public Dictionary<int, List<AAAAData.ResponseData>> dicListClass = new Dictionary<int, List<AAAAData.ResponseData>>()
		{
			{ 11111, new List<AAAAData.ResponseData>(){ new AAAAData.ResponseData(), new AAAAData.ResponseData() } },
			{ 33333, new List<AAAAData.ResponseData>(){ new AAAAData.ResponseData() } },
		};
	}
	#endregion
}
