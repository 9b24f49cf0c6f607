using System;
using UnityEngine;

/// <summary>
/// Follows the sequence of the BGM on this object or below it: each block of the cue is one clip, named "Block"
/// and its index. When the playback reaches a block (its first block too), clip_on is raised with the number of
/// clip_on events since ClearCounts and the clip's name.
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
		if (current == block)
		{
			return;
		}
		block = current;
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
