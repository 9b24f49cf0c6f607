using System.Linq;

public static class ObjectDumpLog
{
	/// <summary>
	/// Logs the object's public fields as name=value.
	/// </summary>
	public static void DebugLog(object obj)
	{
		Debug.Log(obj.GetType().Name + " { " + string.Join(", ", obj.GetType().GetFields().Select(f => f.Name + "=" + f.GetValue(obj)).ToArray()) + " }");
	}
}
