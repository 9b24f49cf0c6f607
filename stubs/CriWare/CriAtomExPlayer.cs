// Stand-in for the CRI ADX2 audio middleware (a device: nothing is heard): the cue player and its playbacks.
using System;
using UnityEngine;

/// <summary>
/// Plays cues silently. A started cue is Prep for the frame it was started in, then Playing until the player is
/// stopped; a blank cue never ends. Its time follows the engine's clock (Time.realtimeSinceStartup) and stands still
/// while the player is paused.
/// </summary>
public class CriAtomExPlayer : IDisposable
{
	public enum Status { Stop, Prep, Playing, Error }

	CriAtomExAcb acb;
	int cueId;
	int firstBlockIndex;
	bool error;
	internal int stops;
	CriAtomExPlayback.Voice last;
	double pausedAt = -1, pausedSum;

	internal static double Now { get { return Time.realtimeSinceStartup; } }

	/// <summary>Seconds the player has been paused so far.</summary>
	internal double Paused { get { return pausedSum + (pausedAt >= 0 ? Now - pausedAt : 0); } }

	public void SetCue(CriAtomExAcb acb, int cueId)
	{
		this.acb = acb;
		this.cueId = cueId;
	}

	public void SetFirstBlockIndex(int index) { firstBlockIndex = index; }

	public CriAtomExPlayback Start()
	{
		if (acb == null) {
			error = true;
			return new CriAtomExPlayback();
		}
		error = false;
		CriAtomEx.CueInfo info;
		acb.GetCueInfo(cueId, out info);
		last = new CriAtomExPlayback.Voice(this, info.numBlocks, firstBlockIndex);
		return new CriAtomExPlayback(last);
	}

	/// <summary>Ends every playback of the player; a pause stays until it is lifted.</summary>
	public void Stop() { stops++; }

	internal void Pause(bool sw)
	{
		if (sw && pausedAt < 0) {
			pausedAt = Now;
		} else if (!sw && pausedAt >= 0) {
			pausedSum += Now - pausedAt;
			pausedAt = -1;
		}
	}

	public bool IsPaused() { return pausedAt >= 0; }

	public Status GetStatus()
	{
		if (error) { return Status.Error; }
		if (last == null || !last.Alive) { return Status.Stop; }
		return last.startFrame == Time.frameCount ? Status.Prep : Status.Playing;
	}

	/// <summary>Clears what SetFirstBlockIndex set.</summary>
	public void ResetParameters() { firstBlockIndex = 0; }

	public void Dispose() { Stop(); }
}

public struct CriAtomExPlayback
{
	/// <summary>One started cue: its clock and its block state.</summary>
	internal class Voice
	{
		readonly CriAtomExPlayer player;
		readonly int stops, numBlocks;
		readonly double start, pausedAtStart;
		internal readonly int startFrame;
		int current, next = -1;
		long blockStart;

		internal Voice(CriAtomExPlayer player, int numBlocks, int firstBlock)
		{
			this.player = player;
			this.numBlocks = numBlocks;
			stops = player.stops;
			start = CriAtomExPlayer.Now;
			pausedAtStart = player.Paused;
			startFrame = Time.frameCount;
			current = firstBlock >= 0 && firstBlock < numBlocks ? firstBlock : 0;
		}

		internal bool Alive { get { return stops == player.stops; } }

		internal long Msec { get { return (long)((CriAtomExPlayer.Now - start - (player.Paused - pausedAtStart)) * 1000); } }

		/// <summary>A block loops; an asked-for block follows at the end of the current block's pass.</summary>
		internal int Block()
		{
			long passes = (Msec - blockStart) / CriAtomExAcb.BlockMsec;
			if (passes > 0) {
				blockStart += passes * CriAtomExAcb.BlockMsec;
				if (next >= 0) {
					current = next;
					next = -1;
				}
			}
			return current;
		}

		/// <summary>Where the playback stands in the sequence: its block's start (the blocks follow one another, each a
		/// pass long) and the time into the pass. It goes back to the block's start when the block plays again.</summary>
		internal long Position()
		{
			int block = Block();
			return block * CriAtomExAcb.BlockMsec + Msec - blockStart;
		}

		internal void SetNext(int index)
		{
			Block();
			if (index >= 0 && index < numBlocks) { next = index; }
		}
	}

	readonly Voice voice;

	internal CriAtomExPlayback(Voice voice) { this.voice = voice; }

	bool Alive { get { return voice != null && voice.Alive; } }

	/// <summary>Milliseconds played, or -1 when the playback has ended.</summary>
	public long GetTime() { return Alive ? voice.Msec : -1; }

	/// <summary>Milliseconds into the sequence data, or -1 when the playback has ended.</summary>
	public long GetSequencePosition() { return Alive ? voice.Position() : -1; }

	/// <summary>The block playing, or -1 when the playback has ended.</summary>
	public int GetCurrentBlockIndex() { return Alive ? voice.Block() : -1; }

	/// <summary>Asks for a block; it starts when the current block's pass ends. An index out of range is ignored.</summary>
	public void SetNextBlockIndex(int index)
	{
		if (Alive) { voice.SetNext(index); }
	}
}
