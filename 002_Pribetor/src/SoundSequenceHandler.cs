using System;
using UnityEngine;

/// <summary>
/// Follows the sequence of the BGM on this object or below it: each block of the cue is one clip, named "Block"
/// and its index. At each start of a block's pass (the first block's first pass too, and each pass of a block that
/// plays again), clip_on is raised with the number of clip_on events since ClearCounts and the clip's name.
/// </summary>
public class SoundSequenceHandler : MonoBehaviour
{
	public enum eEventId
	{
		clip_on,
	}

	private LuminesBgm bgm;
	private Action<eEventId, int, string> clipOn;
	private int clipOnCount;
	private int block = -1;
	private long position = -1;

	public void Initialize()
	{
		bgm = GetComponentInChildren<LuminesBgm>();
		ClearCounts();
	}

	/// <summary>clip_on is the only event.</summary>
	public void Attach(eEventId id, Action<eEventId, int, string> callback)
	{
		clipOn += callback;
	}

	public void ClearCounts()
	{
		clipOnCount = 0;
		block = -1;
		position = -1;
	}

	public void ClearCallbacks()
	{
		clipOn = null;
	}

	private void Update()
	{
		if (bgm == null)
		{
			return;
		}
		int current = bgm.playback.GetCurrentBlockIndex();
		long now = bgm.playback.GetSequencePosition();
		// A pass starts when the block changes, or when the position goes back to the start of a block playing again.
		bool start = current != block || now < position;
		block = current;
		position = now;
		if (!start)
		{
			return;
		}
		if (current >= 0)
		{
			clipOnCount++;
			if (clipOn != null)
			{
				clipOn(eEventId.clip_on, clipOnCount, "Block" + current);
			}
		}
	}
}
