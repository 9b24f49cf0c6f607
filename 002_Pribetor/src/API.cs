using System;
using System.Collections.Generic;
using MiniMessagePack;

/// <summary>
/// A received reply: its flags and its fields read into T.
/// </summary>
public class API<T> : BaseAPI<T> where T : ResponseDataBase, new()
{
	public bool isResetResponse;
	public bool isReset;

	public API()
	{
	}

	public API(object unpacked)
	{
		try
		{
			var map = (Dictionary<string, object>)unpacked;
			isResetResponse = map.ContainsKey("isResetResponse") && (bool)map["isResetResponse"];
			isReset = map.ContainsKey("isReset") && (bool)map["isReset"];
			responseData = ReflectableObject.CreateInstance<T>(map);
		}
		catch (Exception e)
		{
			// A reply that does not fit T is as unreadable as a broken one.
			throw new MiniMessagePackException(e.Message, e);
		}
	}

	/// <summary>
	/// Keeps the response as the API type's last data.
	/// </summary>
	public BaseAPI<T> RECV()
	{
		data = responseData;
		return this;
	}
}
