/*
 * Test harness for background music and sound effects. Awake loads three cue sheets and attaches a
 * spectrum analyzer to the BGM player. OnPlay stops the music, sets the chosen cue, creates the
 * Quantizer, hands the tempo to the SE player and starts playback. Each frame, Update advances the
 * Quantizer, shows per-beat progress, counts and flags, time and block position, then copies the
 * analyzer levels to sliders. OnDestroy detaches and disposes the analyzer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BgmTest : MonoBehaviour
{
	public Text txtBlk;
	public Text txtTime;
	public Text txtBpm;
	public Slider[] sld;
	public Text[] cnts;
	public Text[] flgs;
	public Slider[] specs;
	public Dropdown acb;
	public Dropdown seIds;
	public Dropdown seBeats;

	[SerializeField]
	private LuminesBgm bgm;
	[SerializeField]
	private LuminesSe se;

	public Quantizer q;
	/// <summary>
	/// Shared band count that sizes both the analyzer config and the levels buffer, so specs needs
	/// at least this many sliders.
	/// </summary>
	public static int bands = 8;
	CriAtomExPlayerOutputAnalyzer analyzer;
	float[] levels;

	void Awake()
	{
		// cueシートとacbを用意する
		LuminesSound.Load("Automations", @"Test/Automations");
		LuminesSound.Load("OutOfTheBlue", @"Test/OutOfTheBlue");

		LuminesSound.Load("IndiaSE", "IndiaSE");

		// 周波数アナライザーを使う場合
		PrepareSpectrumAnalyzer();
	}

	// 周波数アナライザーの用意
	void PrepareSpectrumAnalyzer()
	{
		CriAtomExPlayerOutputAnalyzer.Type[] types = new[] { CriAtomExPlayerOutputAnalyzer.Type.SpectrumAnalyzer };
		CriAtomExPlayerOutputAnalyzer.Config[] configs = new[] { new CriAtomExPlayerOutputAnalyzer.Config(bands) };

		// Needs bgm.AtomSrc.player to exist already during Awake.
		analyzer = new CriAtomExPlayerOutputAnalyzer(types, configs);
		levels = new float[bands];

		// プレイヤーにアナライザーを接続する
		analyzer.AttachExPlayer(bgm.AtomSrc.player);
	}

	// レベルを周波数アナライザーからスライダーに反映する
	void UpdateSpectrumAnalyzer()
	{
		// 周波数帯のレベルを取得する
		analyzer.GetSpectrumLevels(ref levels);

		// スライダーに反映する
		for (int i = 0; i < bands; i++)
		{
			// 絶対値→デシベルに変換
			float decibels = 20.0f * Mathf.Log10(levels[i]);
			// -96dBは無音とか
			float value = (decibels + 96.0f) / 150.0f;
			// 万一負になったら0.0f
			if (value < 0.0f) value = 0.0f;
			// A level of 1.0 gives 0 dB, so the slider gets (0 + 96) / 150 = 0.64. A level of 0
			// gives negative infinity, which the check above clamps to 0.
			specs[i].value = value;
		}
	}

	void Update()
	{
		if (q != null)
		{
			q.Update(); // Quantizerのコールバックはここで呼ばれます。
		}

		if (bgm.tempo != null)
		{
			for (int i = 0; i < Beat.TypeNum; i++)
			{
				float unitSec = bgm.tempo.UnitSec((Beat.Type) i);
				// Fraction of the current beat unit elapsed; for example, playSec 1.3 with unitSec
				// 0.5 gives 0.3 / 0.5 = 0.6. sld, cnts and flgs each need Beat.TypeNum entries.
				sld[i].value = (bgm.tempo.playSec % unitSec) / unitSec;

				float bc = (float) bgm.tempo.BeatCount((Beat.Type) i);
				cnts[i].text = string.Format("{0}", bc);
				flgs[i].text = string.Format("{0}", Convert.ToInt32(bgm.tempo.IsBeat((Beat.Type) i)));
			}

			txtBpm.text = string.Format("bpm: {0}", bgm.bpm);
		}

		txtTime.text = string.Format("msec: {0}", bgm.playback.GetTime());
		txtBlk.text = string.Format("{0} / {1}", bgm.playback.GetCurrentBlockIndex() , bgm.info.numBlocks);

		// 周波数アナライザの値を反映する
		UpdateSpectrumAnalyzer();
	}


	void OnDestroy()
	{
		if (bgm.AtomSrc != null)
		{
			// アナライザを解除する
			analyzer.DetachExPlayer();
		}
		analyzer.Dispose();
	}

	// 次のブロックに進む
	public void OnNextBlock()
	{
		// 次のブロック
		bgm.NextBlock();
	}


	// SE再生
	public void OnPlaySe()
	{
		int seId = int.Parse (seIds.options[seIds.value].text);
		se.Play(seId);
	}

	/// Attachを使って、次のタイミングでコールバックする。
	public void OnPlaySeCallback()
	{
		int seBeat = int.Parse (seBeats.options[seBeats.value].text);
		// Before the first OnPlay, q is null and the call is skipped. The callback reads seIds
		// when the beat arrives, so the SE selected at that moment is the one played.
		q?.Attach((Beat.Type) seBeat , (type, tempo) =>
		{
			int seId = int.Parse (seIds.options[seIds.value].text);
			se.Play(seId);
		});
	}

	// 楽曲再生
	public void OnPlay()
	{
		bgm.Stop();
		string cueName = acb.options [acb.value].text;
		bgm.SetCue(cueName, 0f);
		q = bgm.GenerateQuantizerOneShot(); // tempoがnullの場合は1.0で仮のテンポが入る
		se.SetTempo(bgm.tempo);
		se.SetCue("IndiaSE");
		bgm.Play();
	}

	// 楽曲停止
	public void OnStop()
	{
		bgm.Stop();
	}
}
