using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Pribetor.Tests
{
	/// <summary>
	/// PlaySoundManager as GameManager drives it, over the CRI stand-in's cues (120 BPM 4/4: a bar is 2 s, a
	/// quarter 0.5 s, a block of 4 bars 8 s). Frames are 1/30 s, so 30 frames are a second.
	/// </summary>
	[Collection("Game")]
	public class SoundTests
	{
		readonly List<bool> bars = new List<bool>();
		int twoBars, avatar, eightBeats;

		/// <summary>The launched game's PlaySoundManager (the title's), a skin of package 1, its cue sheets and first block set,
		/// and counters on its events.</summary>
		void Build()
		{
			GameBoot.ToTitle();
			PlaySoundManager.SetBgSkin(Object.Instantiate(Resources.Load<GameObject>("Skin01")));
			PlaySoundManager.SetCueSheetName("Stage1Bgm", "Stage1Se");
			PlaySoundManager.Instance.SetFirstBlockIndex(0);
			PlaySoundManager.AddQuantizeBar(b => bars.Add(b));
			PlaySoundManager.AddQuantize2Bar(() => twoBars++);
			PlaySoundManager.AddQuantize2BarAvatar(() => avatar++);
			PlaySoundManager.AddQuantize8Beats(() => eightBeats++);
			StandIn.Exceptions.Clear();
		}

		[Fact]
		public void PlayBgmFiresBarTwoBarAndEightBeatEventsByTheTempo()
		{
			Build();
			PlaySoundManager.PlayBgm();
			StandIn.Step(490);

			// 16.3 s: 8 bars (flag alternating), 32 quarters; two-bar on bars 3, 5, 7, avatar on bars 1, 3, 5, 7.
			Assert.Equal(new[] { false, true, false, true, false, true, false, true }, bars);
			Assert.Equal(3, twoBars);
			Assert.Equal(4, avatar);
			Assert.Equal(4, eightBeats);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void NextBgmBlockAdvancesTheBlockAtTheEndOfItsPass()
		{
			Build();
			PlaySoundManager.PlayBgm();
			StandIn.Step(120);
			Assert.Equal(0, PlaySoundManager.GetCurrentBgmBlock());

			PlaySoundManager.NextBgmBlock();
			StandIn.Step(110);
			Assert.Equal(0, PlaySoundManager.GetCurrentBgmBlock());
			StandIn.Step(15);
			Assert.Equal(1, PlaySoundManager.GetCurrentBgmBlock());
			StandIn.Step(240);
			Assert.Equal(1, PlaySoundManager.GetCurrentBgmBlock());
		}

		[Fact]
		public void EachPassOfABlockRaisesAClipEventAsTheNextBlockDoes()
		{
			Build();
			var clips = new List<string>();
			var handler = PlaySoundManager.Instance.GetComponent<SoundSequenceHandler>();
			handler.Initialize();
			handler.Attach(SoundSequenceHandler.eEventId.clip_on, (id, n, clip) => clips.Add(n + ":" + clip));
			PlaySoundManager.PlayBgm();
			StandIn.Step(250);	// 8.3 s: the first block's first pass and its second
			PlaySoundManager.NextBgmBlock();
			StandIn.Step(240);

			Assert.Equal(new[] { "1:Block0", "2:Block0", "3:Block1" }, clips);
		}

		[Fact]
		public void PlayInGameSeDropsARepeatWithinAFrameAndTakesItOnTheNext()
		{
			Build();
			PlaySoundManager.PlayBgm();
			LuminesSe se = PlaySoundManager.Instance.GetComponentInChildren<LuminesSe>();
			var waiting = GameBoot.Get<IList>(se, "waiting");
			se.Stop();	// the title's sound

			PlaySoundManager.PlayInGameSe(SeType.eInGameId.on, Beat.Type.Beat8);
			PlaySoundManager.PlayInGameSe(SeType.eInGameId.on, Beat.Type.Beat8);
			Assert.Single(waiting);

			StandIn.Step();
			PlaySoundManager.PlayInGameSe(SeType.eInGameId.on, Beat.Type.Beat8);
			Assert.Equal(2, waiting.Count);
			Assert.Equal(CriAtomExPlayer.Status.Stop, se.GetComponent<CriAtomSource>().player.GetStatus());

			// Both play on the next eighth (0.25 s).
			StandIn.Step(8);
			Assert.Empty(waiting);
			Assert.NotEqual(CriAtomExPlayer.Status.Stop, se.GetComponent<CriAtomSource>().player.GetStatus());
		}

		[Fact]
		public void AnSeAskedForBeforeTheMusicHasATempoPlaysOnceItHasOne()
		{
			Build();
			LuminesSe se = PlaySoundManager.Instance.GetComponentInChildren<LuminesSe>();
			var waiting = GameBoot.Get<IList>(se, "waiting");

			// A resumed game's squares ask for their SE before its music plays.
			PlaySoundManager.PlayInGameSe(SeType.eInGameId.on, Beat.Type.Beat8);
			StandIn.Step(2);
			Assert.Single(waiting);

			PlaySoundManager.PlayBgm();
			StandIn.Step();
			Assert.Empty(waiting);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void AFrameSpanningSeveralBoundariesFiresEachOnce()
		{
			Build();
			PlaySoundManager.PlayBgm();
			float frame = StandIn.FrameTime;
			try {
				StandIn.FrameTime = 4.25f;
				StandIn.Step();
			} finally {
				StandIn.FrameTime = frame;
			}

			// 2 bars and 8 quarters in one frame.
			Assert.Equal(new[] { false, true }, bars);
			Assert.Equal(1, avatar);
			Assert.Equal(1, eightBeats);
		}

		[Fact]
		public void ReplayingAndResetEventLeaveNoStaleHandlers()
		{
			Build();
			PlaySoundManager.PlayBgm();
			StandIn.Step(30);
			PlaySoundManager.PlayBgm();
			StandIn.Step(130);
			Assert.Equal(2, bars.Count);

			PlaySoundManager.ResetEvent();
			StandIn.Step(130);
			Assert.Equal(2, bars.Count);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void PauseFreezesBeatsAndBlocks()
		{
			Build();
			PlaySoundManager.PlayBgm();
			PlaySoundManager.NextBgmBlock();
			StandIn.Step(30);
			PlaySoundManager.Pause();
			StandIn.Step(300);
			Assert.True(PlaySoundManager.IsPaused());
			Assert.Empty(bars);
			Assert.Equal(0, PlaySoundManager.GetCurrentBgmBlock());

			PlaySoundManager.Resume();
			StandIn.Step(45);
			Assert.Single(bars);
			Assert.Equal(0, PlaySoundManager.GetCurrentBgmBlock());
		}
	}
}
