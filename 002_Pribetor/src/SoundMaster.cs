using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound table: each sound names its cue sheet and carries "title/composer" for display.
/// </summary>
public class SoundMaster : ScriptableObject
{
	[SerializeField]
	private List<Sound> soundList = new List<Sound>();

	public List<Sound> SoundList { get { return soundList; } }

	[System.Serializable]
	public class Sound
	{
		[SerializeField]
		private int id;
		[SerializeField]
		private string name;
		[SerializeField]
		private string detail;

		public int Id { get { return id; } }
		/// <summary>Cue sheet name.</summary>
		public string Name { get { return name; } }
		/// <summary>"title/composer".</summary>
		public string Detail { get { return detail; } }
	}
}
