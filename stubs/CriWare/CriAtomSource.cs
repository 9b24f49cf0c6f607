// Stand-in for the CRI ADX2 audio middleware (a device: nothing is heard): the sound source component.
using UnityEngine;

/// <summary>Plays the cues of one cue sheet through its own player.</summary>
public class CriAtomSource : MonoBehaviour
{
	private CriAtomExPlayer _player;

	public string cueSheet { get; set; } = "";

	public float volume { get; set; } = 1.0f;

	public bool androidUseLowLatencyVoicePool { get; set; }

	public CriAtomExPlayer player
	{
		get
		{
			if (_player == null) { _player = new CriAtomExPlayer(); }
			return _player;
		}
	}

	/// <summary>A cue of a sheet that is not registered reports Error.</summary>
	public CriAtomExPlayback Play(int cueId)
	{
		CriAtomCueSheet sheet = CriAtom.GetCueSheet(cueSheet);
		player.SetCue(sheet == null ? null : sheet.acb, cueId);
		return player.Start();
	}

	public void Stop() { player.Stop(); }

	public void Pause(bool sw) { player.Pause(sw); }

	public bool IsPaused() { return player.IsPaused(); }

	private void OnDestroy() { player.Dispose(); }
}
