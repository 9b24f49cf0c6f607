using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The SE player: plays cues of one cue sheet at once, or on the next beat of the BGM's tempo.
/// </summary>
[RequireComponent(typeof(CriAtomSource))]
public class LuminesSe : MonoBehaviour
{
	/// <summary>A cue waiting for its beat: it plays once the count of that beat type moves on (-1 before the BGM has a
	/// tempo: then it plays once it has one).</summary>
	private class Waiting
	{
		public int cueId;
		public Beat.Type type;
		public int count;
	}

	[SerializeField]
	private float volume = 1.0f;
	private CriAtomSource atomSrc;
	private Tempo tempo;
	private List<Waiting> waiting = new List<Waiting>();

	public CriAtomCueSheet cueSheet { get; private set; }

	private CriAtomSource AtomSrc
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

	public void SetCue(string cueSheetName)
	{
		cueSheet = CriAtom.GetCueSheet(cueSheetName);
		AtomSrc.cueSheet = cueSheetName;
	}

	public void SetTempo(Tempo tempo)
	{
		this.tempo = tempo;
	}

	public void Play(int cueId)
	{
		AtomSrc.Play(cueId);
	}

	public void PlayOnBeat(int cueId, Beat.Type type)
	{
		waiting.Add(new Waiting { cueId = cueId, type = type, count = tempo != null ? tempo.BeatCount(type) : -1 });
	}

	/// <summary>Drops the plays of the cue still waiting for their beat.</summary>
	public void Reset(int cueId)
	{
		waiting.RemoveAll(w => w.cueId == cueId);
	}

	public void Stop()
	{
		waiting.Clear();
		AtomSrc.Stop();
	}

	public void SetVolme()
	{
		AtomSrc.volume = volume;
	}

	public void SetAndroidLowLatency(bool isLowLatency)
	{
		AtomSrc.androidUseLowLatencyVoicePool = isLowLatency;
	}

	private void Update()
	{
		if (tempo == null)
		{
			return;
		}
		foreach (Waiting w in waiting.ToArray())
		{
			if (tempo.BeatCount(w.type) != w.count)
			{
				waiting.Remove(w);
				Play(w.cueId);
			}
		}
	}
}
