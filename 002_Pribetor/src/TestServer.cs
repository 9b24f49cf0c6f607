/*
 * Builds sample requests and sends them through BaseServer, once with callbacks and once inside a
 * coroutine that yields on the value the request call returns. The payload mixes an int, a string,
 * a bool, a nested int list, a nested dictionary and an AAAAData response built from a dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestServer : MonoBehaviour
{
	public void OnClick_StartRequest()
	{
		int userId = 500;
		string userName = "amabile";
		bool sex = true;

		List<List<int>> listList =
			new List<List<int>>()
			{
				new List<int>(){ 1, 2, 4, 5 },
				new List<int>(){ 6, 7, 9, 10 },
			};

		Dictionary<string, Dictionary<string, int>> dicDic =
			new Dictionary<string, Dictionary<string, int>>()
			{
				{ "aaa", new Dictionary<string, int>(){ { "bbb", 1 } } },
				{ "ccc", new Dictionary<string, int>(){ { "ddd", 1 } } },
			};

		// The key "Float" matches the name of the Float field of AAAAData.ResponseData, and
		// CreateInstance receives this dictionary for that type.
		Dictionary<string, object> dic = new Dictionary<string, object>()
		{
			{ "Float", new List<float>(){ 9.0f, 8.0f, 6.0f } },
		};


		BaseServer.Request(new AppData(userId, userName, sex, listList, dicDic, ReflectableObject.CreateInstance<AAAAData.ResponseData>(dic)),
		(BaseAPI<AppData.ResponseData> api) =>
		{
			// The success callback logs the static data member of the AppData API type, not a
			// member of the api argument.
			ObjectDumpLog.DebugLog(BaseAPI<AppData.ResponseData>.data);
		},
		(BaseAPI<AppData.ResponseData> api) =>
		{
		});

		// TestData(1000) sends {"userId":1000}, and both of its callbacks are empty.
		BaseServer.Request(new TestData(1000),
		(BaseAPI<TestData.ResponseData> api) =>
		{
		},
		(BaseAPI<TestData.ResponseData> api) =>
		{
		});
	}

	public void OnClick_StartRequestCoroutine()
	{
		StartCoroutine(RequestCoroutine());
	}
	
	private IEnumerator RequestCoroutine()
	{
		int userId = 600;
		string userName = "amabile";
		bool sex = true;

		List<List<int>> listList =
			new List<List<int>>()
			{
				new List<int>(){ 1, 2, 4, 5 },
				new List<int>(){ 6, 7, 9, 10 },
			};

		Dictionary<string, Dictionary<string, int>> dicDic =
			new Dictionary<string, Dictionary<string, int>>()
			{
				{ "aaa", new Dictionary<string, int>(){ { "bbb", 1 } } },
				{ "ccc", new Dictionary<string, int>(){ { "ddd", 1 } } },
			};

		Dictionary<string, object> dic = new Dictionary<string, object>()
		{
			{ "Float", new List<float>(){ 9.0f, 8.0f, 6.0f } },
		};

		AppData api = new AppData(userId, userName, sex, listList, dicDic, ReflectableObject.CreateInstance<AAAAData.ResponseData>(dic));

		// Two frames pass before the request is sent.
		yield return null;
		yield return null;
		// No callbacks are passed here, so once the coroutine resumes, the outcome is read from
		// api.errorCode.
		yield return BaseServer.Request(api, null, null, false);

		// ErrorType.None means the request succeeded.
		if (api.errorCode == ErrorType.None)
		{
		}
	}
}
