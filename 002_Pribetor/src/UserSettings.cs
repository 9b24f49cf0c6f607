using System;

/// <summary>
/// Settings of this device, kept apart from the player data in Global.userSettingsPath.
/// </summary>
public static class UserSettings
{
	public enum eQuality
	{
		Sd,
		Hd,
	}

	public enum eBlockMovingSpeed
	{
		Normal,
		Fast,
		Fastest,
	}

	[Serializable]
	public class Data
	{
		public eQuality quality = eQuality.Hd;
		public eBlockMovingSpeed blockMovingSpeed = eBlockMovingSpeed.Normal;
		public bool blockControls;	// true: the square block turns clockwise
	}

	public static Data data = new Data();

	/// <summary>Loads the saved settings; a missing or unreadable file leaves the defaults.</summary>
	public static bool Initialize()
	{
		data = FileSaver.Load<Data>(Global.userSettingsPath);
		if (data == null)
		{
			data = new Data();
		}
		return true;
	}

	/// <summary>Writes the settings locally, then sends the same data to the cloud.</summary>
	public static void SaveFile()
	{
		string cloudSaveData = null;
		if (FileSaver.Save(Global.userSettingsPath, data, ref cloudSaveData))
		{
			Pribetor.CloudOnce.CloudVariables.PlayerSettings = cloudSaveData;
			SingletonMonoBehaviour<AlletraCloud>.Instance.SaveToClousStorage();
		}
	}
}
