// Stand-in for the UniAndroidPermission plug-in (Android run-time permissions, a fork spelling its methods
// "Premission"): the user grants every permission asked for, so onAllow is called at once.
using System;
using System.Collections.Generic;

public enum AndroidPermission
{
	CAMERA,
	READ_PHONE_STATE,
	RECORD_AUDIO,
	WRITE_EXTERNAL_STORAGE,
}

public static class UniAndroidPermission
{
	public static void RequestPremission(AndroidPermission permission)
	{
	}

	public static void RequestPremissions(List<AndroidPermission> permissions, Action onAllow, Action onDeny)
	{
		onAllow();
	}
}
