/// <summary>
/// Base of every API's ResponseData: the reply's code (0 = no error) and message.
/// </summary>
public class ResponseDataBase
{
	public string responseDataMessage;
	public int responseDataCode;
}
