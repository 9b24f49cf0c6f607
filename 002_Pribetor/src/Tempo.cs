/// <summary>
/// The tempo of the BGM cue and where its playback stands, in 4/4 time.
/// </summary>
public class Tempo
{
	public readonly uint bpm;
	private readonly LuminesBgm bgm;
	private float lastSec;

	public Tempo(uint bpm, LuminesBgm bgm)
	{
		this.bpm = bpm;
		this.bgm = bgm;
	}

	/// <summary>Seconds of the BGM played, less the latency; negative while it is stopped.</summary>
	public float playSec { get { return bgm.PlaySec(); } }

	/// <summary>Length of one unit: a bar is four quarter notes.</summary>
	public float UnitSec(Beat.Type type)
	{
		float bar = 240f / bpm;
		switch (type)
		{
		case Beat.Type.Beat4:
			return bar / 4;
		case Beat.Type.Beat8:
			return bar / 8;
		case Beat.Type.Beat16:
			return bar / 16;
		}
		return bar;
	}

	/// <summary>Units completed since the start (0 before it).</summary>
	public int BeatCount(Beat.Type type)
	{
		return Count(type, playSec);
	}

	/// <summary>Whether a unit began since the last frame.</summary>
	public bool IsBeat(Beat.Type type)
	{
		return BeatCount(type) != Count(type, lastSec);
	}

	/// <summary>Called by the BGM at the end of each frame.</summary>
	public void EndFrame()
	{
		lastSec = playSec;
	}

	private int Count(Beat.Type type, float sec)
	{
		return sec > 0 ? (int)(sec / UnitSec(type)) : 0;
	}
}
