/*
 * Replaces the logging and assertion calls of UnityEngine.Debug with methods that do nothing. The
 * class sits in the global namespace, so an unqualified Debug in files that import UnityEngine
 * with a file-level using directive binds here instead. Because of the Conditional attribute,
 * calls to these methods are compiled only when UNITY_EDITOR is defined. Elsewhere, the calls and
 * their argument expressions are dropped. Even in the editor the bodies are empty, so no message
 * is written and no assertion stops execution.
 */
using UnityEngine;

public static class Debug
{
	/// <summary>
	/// Each overload keeps the parameter list of its UnityEngine.Debug counterpart, so existing
	/// calls compile against this class without changes.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void Assert(bool condition)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void Assert(bool condition, string message)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void Assert(bool condition, string format, params object[] args)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void AssertFormat(bool condition, string format, params object[] args)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void Log(object message)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void Log(object message, UnityEngine.Object context)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogError(object message)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogError(object message, UnityEngine.Object context)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogErrorFormat(string format, params object[] args)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogErrorFormat(UnityEngine.Object context, string format, params object[] args)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogException(System.Exception exception)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogException(System.Exception exception, UnityEngine.Object context)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogFormat(string format, params object[] args)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogFormat(UnityEngine.Object context, string format, params object[] args)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogWarning(object message)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogWarning(object message, UnityEngine.Object context)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogWarningFormat(string format, params object[] args)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void LogWarningFormat(UnityEngine.Object context, string format, params object[] args)
	{
	}
}
