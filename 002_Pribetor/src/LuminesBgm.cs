using UnityEngine;

/// <summary>
/// The BGM player: plays a block-sequence cue of one cue sheet and keeps its tempo, so the game can quantize to
/// its beats and move through its blocks.
/// </summary>
[RequireComponent(typeof(CriAtomSource))]
public class LuminesBgm : MonoBehaviour
{
	[SerializeField]
	private float volume = 1.0f;
	private CriAtomSource atomSrc;
	private float latency;

	public CriAtomCueSheet cueSheet { get; private set; }
	public CriAtomExPlayback playback { get; private set; }
	public CriAtomEx.CueInfo info { get; private set; }
	/// <summary>null until a cue is set.</summary>
	public Tempo tempo { get; private set; }

	public uint bpm { get { return tempo.bpm; } }

	public CriAtomSource AtomSrc
	{
		get
		{
			if (atomSrc == null)
			{
				atomSrc = GetComponent<CriAtomSource>();
			}
			return atomSrc;
		}
	}

	/// <summary>
	/// Sets the cue sheet and reads the tempo of its main cue (id 0). latency (msec) delays the beats to match
	/// what is heard.
	/// </summary>
	public void SetCue(string cueSheetName, float latency)
	{
		cueSheet = CriAtom.GetCueSheet(cueSheetName);
		AtomSrc.cueSheet = cueSheetName;
		this.latency = latency;
		SetCueInfo(0);
	}

	public void Play()
	{
		playback = AtomSrc.Play(info.id);
	}

	public void PlayByCueId(BgmType.eBgmType cueId)
	{
		PlayByCueId((int)cueId);
	}

	public void PlayByCueId(int cueId)
	{
		SetCueInfo(cueId);
		Play();
	}

	public void Stop()
	{
		AtomSrc.Stop();
	}

	public void Pause(bool sw)
	{
		AtomSrc.Pause(sw);
	}

	public bool IsPaused()
	{
		return AtomSrc.IsPaused();
	}

	public void SetVolme()
	{
		AtomSrc.volume = volume;
	}

	/// <summary>The block the next Play starts with.</summary>
	public void SetFirstBlockIndex(int index)
	{
		AtomSrc.player.SetFirstBlockIndex(index);
	}

	/// <summary>Asks for the block after the current one; it follows when the current block's pass ends.</summary>
	public int NextBlock()
	{
		int index = playback.GetCurrentBlockIndex() + 1;
		MoveBlock(index);
		return index;
	}

	public void MoveBlock(int index)
	{
		playback.SetNextBlockIndex(index);
	}

	public Quantizer GenerateQuantizer()
	{
		return new Quantizer(this, false);
	}

	public Quantizer GenerateQuantizerOneShot()
	{
		return new Quantizer(this, true);
	}

	/// <summary>Seconds played less the latency; negative while stopped.</summary>
	public float PlaySec()
	{
		return (playback.GetTime() - latency) / 1000f;
	}

	private void SetCueInfo(int cueId)
	{
		CriAtomEx.CueInfo cueInfo;
		cueSheet.acb.GetCueInfo(cueId, out cueInfo);
		info = cueInfo;
		// The cue's user data holds its BPM.
		tempo = new Tempo(uint.Parse(cueInfo.userData), this);
	}

	private void LateUpdate()
	{
		if (tempo != null)
		{
			tempo.EndFrame();
		}
	}
}
