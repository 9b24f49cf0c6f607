/// <summary>
/// Platform choices: All, None, Android, iOS and the Unity editor.
/// </summary>
public enum eActivePlatform
{
	All,
	None,
	Android,
	iOS,
	UnityEditor,
}
