using System.Collections.Generic;
using LitJson;

/// <summary>
/// Base of the API classes: the request parameter sent to the server and the response read back.
/// </summary>
public abstract class BaseAPI<T> where T : ResponseDataBase, new()
{
	// The last response received for this API type.
	public static T data;

	public string requestParam;

	public T responseData;

	public ErrorType errorType;

	public ErrorType errorCode { get { return errorType; } }

	public virtual string apiId { get { return null; } }

	public string apiName { get { return GetType().Name; } }

	public string apiUrl { get { return apiName + "?id=" + apiId; } }

	public int responseDataCode
	{
		get { return responseData.responseDataCode; }
		set { responseData.responseDataCode = value; }
	}

	public bool isError { get { return responseDataCode != 0; } }

	/// <summary>
	/// Sends the arguments as a JSON map keyed by TApi's constructor parameter names, in declaration order.
	/// </summary>
	protected void RequestParamConvert<TApi>(params object[] args)
	{
		var param = new Dictionary<string, object>();
		foreach (var constructor in typeof(TApi).GetConstructors())
		{
			var parameters = constructor.GetParameters();
			if (parameters.Length == args.Length)
			{
				for (int i = 0; i < args.Length; i++)
				{
					param[parameters[i].Name] = args[i];
				}
				break;
			}
		}
		requestParam = JsonMapper.ToJson(param);
	}

	/// <summary>
	/// Server response codes that the game handles itself, so they are not retried (none yet).
	/// </summary>
	public static IEnumerable<int> ClientRetryErrorCodesFromServerError()
	{
		return new int[0];
	}
}
