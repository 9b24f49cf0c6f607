/// <summary>
/// How a request ended; None (0) is success.
/// </summary>
public enum ErrorType
{
	None,
	AsIsResponseData,
	ResponseDataError,
	MiniMessagePackException,
}
