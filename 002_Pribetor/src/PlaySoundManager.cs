/*
 * Loads the game's BGM and sound-effect cue sheets and plays them, and turns the music's beat grid
 * into game events. It is a singleton: most members are static and act on Instance. PlayBgm builds
 * a quantizer from the BGM and attaches three handlers to it. Update pumps that quantizer every
 * frame, and the handlers count bars and Beat4 ticks to raise events every bar, every second bar
 * and every eighth tick. The sequence handler's clip_on events drive AnimationSequencer, which
 * restarts skin animations and triggers level-up effects. ResetEvent tears all of this down, and
 * Serialize/Deserialize save and restore the cue names, clip and block.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SoundSequenceHandler))]
public class PlaySoundManager : SingletonMonoBehaviour<PlaySoundManager> {

    [SerializeField]
    private LuminesBgm bgm;
    [SerializeField]
    private LuminesSe se;
    [SerializeField]
    private GameObject skin;
    [SerializeField]
    private SoundSequenceHandler soundSequenceHandler;
    private Animator animator;
    private Quantizer quantizer = null;
    /// <summary>
    /// Measured output latency, written by WaitSetlatency when estimation finishes; it stays 0
    /// until then, so a Monitor-mode SetCue before that gets no offset.
    /// </summary>
    private float latency;
    private string bgmName;
    private string seName;
    private string currentAnimName;

    /// <summary>
    /// Bars counted since the last two-bar event; only counted once the first bar after start has
    /// passed.
    /// </summary>
    private int count = 0;
    /// <summary>
    /// Last BGM block index seen by AnimationSequencer; -1 makes the first clip_on fire the
    /// level-up effect unless the block index is also -1.
    /// </summary>
    private int currentSequence = -1;
    /// <summary>
    /// Beat4 ticks counted toward the next eight-tick event; reset only by reaching eight or by
    /// ResetEvent.
    /// </summary>
    private int beatCount = 0;
    /// <summary>
    /// True until the first bar after PlayBgm or ResetEvent, which fires only the avatar event and
    /// starts the two-bar counting.
    /// </summary>
    private bool first = true;

    /// <summary>
    /// Toggled on every bar and passed before toggling, so the very first bar reports false.
    /// PlayBgm does not reset it.
    /// </summary>
    private bool isEven;

    private event Action EvQuantize2Bar;
    private event Action EvQuantize2BarAvatar;
    private event Action<bool> EvQuantizeBar;
    private event Action EvQuantize8Beats;
    private event Action EvSequenceStart;

    [SerializeField]
    private Slider[] spectrum;
    private CriAtomExPlayerOutputAnalyzer analyzer = null;
    /// <summary>
    /// Spectrum buffer with one entry per slider, filled by the analyzer each frame.
    /// </summary>
    private float[] levels;

    [SerializeField, Header("testモード")]
    private bool testFlag;
    [SerializeField, Header("かけたいBGM名")]
    private string testBgmName = "tr";
    [SerializeField, Header("かけたいSE名")]
    private string testSeName = "Stage1";
    private float timer = 0.0f;


    /// <summary>
    /// Set by ResetEvent while an analyzer exists; Update then detaches and disposes the analyzer
    /// once the BGM player reports Stop.
    /// </summary>
    private bool resetFlag;

    public ResumeData resumeData = null;

    /// <summary>
    /// Cue IDs already queued by PlayInGameSe this frame; Update clears it at the end of every
    /// frame, so each in-game cue is queued at most once per frame.
    /// </summary>
    private List<SeType.eInGameId> inGameSeList = new List<SeType.eInGameId>();

    [Serializable]
    public class ResumeData
    {
        public string bgmName;
        public string seName;
        public string currentAnimName;
        public int currentSequence = -1;
    }

    public static void AddQuantize2Bar(Action callBack)
    {
        Instance.EvQuantize2Bar += callBack;
    }

    public static void AddQuantize2BarAvatar(Action callBack)
    {
        Instance.EvQuantize2BarAvatar += callBack;
    }

    public static void RemoveQuantize2BarAvatar(Action callBack)
    {
        Instance.EvQuantize2BarAvatar -= callBack;
    }

    public static void AddQuantizeBar(Action<bool> callBack)
    {
        Instance.EvQuantizeBar += callBack;
    }

    public static void AddQuantize8Beats(Action callBack)
    {
        Instance.EvQuantize8Beats += callBack;
    }

    public static void AddSequenceStart(Action callBack)
    {
        Instance.EvSequenceStart += callBack;
    }

    public static void RemoveSequenceStart(Action callBack)
    {
        Instance.EvSequenceStart -= callBack;
    }


    private void Awake()
    {
        // Loads the out-game cue sheets and applies volumes before this component's own volume
        // calls and latency estimate.
        PlaySoundManager.Initialize();

        bgm.SetVolme();
        se.SetVolme();

        SetLatency();
    }

    /// <summary>
    /// サウンドの初期化
    /// </summary>
    public static void Initialize()
    {
        SetCueSheetName("BgmOutGame", "SeOutGame");
        SetBgmVolum();
        SetSeVolum();
    }

    /// <summary>
    /// latencyを設定
    /// </summary>
    private void SetLatency()
    {
        StartCoroutine(WaitSetlatency());
    }

    /// <summary>
    /// latencyをasyncで測る
    /// </summary>
    private IEnumerator WaitSetlatency()
    {
        CriAtomExLatencyEstimator.InitializeModule();
        // Polls once per frame; if the estimator never reports Done, the coroutine never finishes
        // and latency stays 0.
        yield return new WaitUntil(() => CriAtomExLatencyEstimator.GetCurrentInfo().status == CriAtomExLatencyEstimator.Status.Done);
        latency = CriAtomExLatencyEstimator.GetCurrentInfo().estimated_latency;
        CriAtomExLatencyEstimator.FinalizeModule();
    }

    public static void SetCueSheetName(string bgmCueSheet, string seCueSheet)
    {
        // The cue sheet name serves both as the load key and as the file name under the BGM/ or
        // SE/ folder.
        LuminesSound.Load(bgmCueSheet, "BGM/" + bgmCueSheet);
        LuminesSound.Load(seCueSheet, "SE/" + seCueSheet);
        SetCue(bgmCueSheet, seCueSheet);
    }

    public static void SetBgmCue(string bgmCueSheet, bool isIntro = false)
    {
        // BGMファイルを読み込み
        if(isIntro)
        {
            LuminesSound.Load(bgmCueSheet, "INTRO/" + bgmCueSheet);
        }
        else
        {
            LuminesSound.Load(bgmCueSheet, "BGM/" + bgmCueSheet);
        }
        Instance.bgm.SetCue(bgmCueSheet, 0);
    }

    private static void SetCue(string bgmCueSheet, string seCueSheet)
    {
        // Only Monitor recording gives the BGM cue the measured latency as an offset; every other
        // type uses 0.
        if ((RecordingType.eType)PlayerData.GetRecordingType() == RecordingType.eType.Monitor)
        {
            Instance.bgm.SetCue(bgmCueSheet, Instance.latency);
        }
        else
        {
            Instance.bgm.SetCue(bgmCueSheet, 0);
        }

        Instance.se.SetCue(seCueSheet);
    }

    public static void OutGameSetCue()
    {
        SetCue("BgmOutGame", "SeOutGame");
    }

    /// <summary>
    /// サウンドライブラリに逐一アクセスせず、音だけ鳴らしたい時に便利
    /// サウンドライブラリは一つのみ登録OK
    /// </summary>
    public static void SetOutGameSe()
    {
        string seCue = "SeOutGame";
        LuminesSound.Load(seCue, "SE/" + seCue);
        Instance.se.SetCue(seCue);
    }

    /// <summary>
    /// BGMを流し始める
    /// </summary>
    public static void PlayBgm()
    {
        Instance.bgm.Stop();
        Instance.first = true;
        Instance.count = 0;
        // Reapplies the current cue sheet names so the latency offset follows the present
        // recording type.
        SetCue(Instance.bgm.cueSheet.name, Instance.se.cueSheet.name);
        // Removes the handlers from any previous quantizer before a new one replaces it.
        DetachQuantizer();
        Instance.quantizer = Instance.bgm.GenerateQuantizer();
        // Both Bar handlers share the same bar tick: Quantize2Bar does the two-bar counting and
        // QuantizeBar raises the per-bar event.
        Instance.quantizer.Attach(Beat.Type.Bar, Quantize2Bar);
        Instance.quantizer.Attach(Beat.Type.Bar, QuantizeBar);
        Instance.quantizer.Attach(Beat.Type.Beat4, Quantize8Beats);
        Instance.se.SetTempo(Instance.bgm.tempo);
        Instance.soundSequenceHandler.ClearCounts();
        //基準BPMは120なので、今回設定するBPMを120で割る
        Instance.animator.speed = (float)Instance.bgm.bpm / 120f;
        Instance.bgm.Play();
    }

    public static void PlayBgmByCueId(BgmType.eBgmType cueId)
    {
        Instance.bgm.Stop();
        Instance.bgm.PlayByCueId(cueId);
    }

    public static void PlayBgmByCueId(int cueId)
    {
        Instance.bgm.Stop();
        Instance.bgm.PlayByCueId(cueId);
    }

    public static void PlayOutGameSe(SeType.eOutGameId cueId)
    {
        Instance.se.Play((int)cueId);
    }

    public static string GetPlayBgmName()
    {
        return Instance.bgm.AtomSrc.cueSheet;
    }

    public static void StopBgm()
    {
        Instance.bgm.Stop();
        // Stops the wrapper and also the underlying Atom player directly.
        Instance.bgm.AtomSrc.player.Stop();
    }

    public static void StopSe()
    {
        Instance.se.Stop();
    }

    public static void Pause()
    {
        Instance.bgm.Pause(true);
    }

    public static void Resume()
    {
        Instance.bgm.Pause(false);
    }

    public static bool IsPaused()
    {
        return Instance.bgm.IsPaused();
    }

    public static uint GetBpm()
    {
        return Instance.bgm.tempo.bpm;
    }

    public static CriAtomExPlayer.Status GetBgmStatus()
    {
        return Instance.bgm.AtomSrc.player.GetStatus();
    }

    /// <summary>
    /// BGMとSEの再生音量を設定する
    /// </summary>
    public static void SetVolum()
    {
        SetBgmVolum();
        SetSeVolum();
    }

    /// <summary>
    /// BGMの再生音量を設定する
    /// </summary>
    public static void  SetBgmVolum()
    {
        Instance.bgm.SetVolme();
    }

    /// <summary>
    /// SEの再生音量を設定する
    /// </summary>
    public static void SetSeVolum()
    {
        Instance.se.SetVolme();
    }

    public void SetFirstBlockIndex(int idx)
    {
        // Although this is an instance method, it forwards to the singleton's BGM.
        Instance.bgm.SetFirstBlockIndex(idx);
    }

    public static void InitializeInGame(int skinId)
    {
        SetSkinMusic(skinId);

        // Test mode replaces the skin music. It loads the test names with no folder prefix, and
        // SetCueSheetName then loads them again under BGM/ and SE/.
        if (Instance.testFlag)
        {
            LuminesSound.Load(Instance.testBgmName, Instance.testBgmName);
            LuminesSound.Load(Instance.testSeName, Instance.testSeName);
            SetCueSheetName(Instance.testBgmName, Instance.testSeName);
        }

        // Fetched again here because ResetEvent nulls this field.
        Instance.soundSequenceHandler = Instance.GetComponent<SoundSequenceHandler>();
        Instance.soundSequenceHandler.Initialize();
        // From here on, each clip_on event from the sequence handler calls AnimationSequencer.
        Instance.soundSequenceHandler.Attach(SoundSequenceHandler.eEventId.clip_on, AnimationSequencer);
    }

    public static void SetSpectrumAnalayzer(Slider[] spectrum)
    {
        Instance.spectrum = spectrum;
        CriAtomExPlayerOutputAnalyzer.Type[] types = { CriAtomExPlayerOutputAnalyzer.Type.SpectrumAnalyzer };
        // Configures one spectrum band per slider, so band count, levels and spectrum all share
        // the same length.
        CriAtomExPlayerOutputAnalyzer.Config[] configs = { new CriAtomExPlayerOutputAnalyzer.Config(Instance.spectrum.Length) };
        Instance.analyzer = new CriAtomExPlayerOutputAnalyzer(types, configs);
        Instance.levels = new float[Instance.spectrum.Length];
        // Analyzes the BGM player's output only.
        Instance.analyzer.AttachExPlayer(Instance.bgm.AtomSrc.player);
    }

    /// <summary>
    /// BGMとSEを設定
    /// </summary>
    /// <param name="skinId"></param>
    public static void SetSkinMusic(int skinId)
    {
        SkinMaster.Skin currentSkin = SkinManager.GetSkin(skinId);

        Instance.bgmName = SoundManager.GetSoundName(currentSkin.BgmId);
        Instance.seName = SoundManager.GetSoundName(currentSkin.SeId);

        SetCueSheetName(Instance.bgmName, Instance.seName);
    }

    /// <summary>
    /// アニメーションの再生速度と、アニメ―ションの配列を作る
    /// </summary>
    /// <param name="skin"></param>
    public static void SetBgSkin(GameObject skin)
    {
        Instance.animator = skin.GetComponent<Animator>();
        RuntimeAnimatorController runtimeAnimatorController = Instance.animator.runtimeAnimatorController;
        // Takes the controller's first clip as the current name, so AnimationSequencer detects the
        // first switch to a different clip.
        Instance.currentAnimName = runtimeAnimatorController.animationClips[0].name;
    }

    /// <summary>
    /// In-Gameで使うSEのみ登録。こちらは、クリップブロックに合わせて、ジャストで再生したい時に。
    /// </summary>
    /// <param name="cueId"></param>
    public static void PlayInGameSe(SeType.eInGameId cueId, Beat.Type type)
    {
        // Drops a repeat request for the same cue within one frame.
        if (Instance.inGameSeList.Contains(cueId))
        {
            return;
        }

        Instance.inGameSeList.Add(cueId);
        Instance.se.PlayOnBeat((int)cueId, type);
    }

    public static void PlayInGameSeFast(SeType.eInGameId cueId)
    {
        Instance.se.Play((int)cueId);
    }

    public static void ResetSe(SeType.eInGameId cueId)
    {
        Instance.se.Reset((int)cueId);
    }

    public static void NextBgmBlock()
    {
        Instance.bgm.NextBlock();
    }

    public static int GetCurrentBgmBlock()
    {
        return Instance.bgm.playback.GetCurrentBlockIndex();
    }

    public static void AnimationSequencer(SoundSequenceHandler.eEventId eId, int times, string clipName)
    {
        // Restarts the named clip from its beginning on layer 0 every time the event arrives.
        Instance.animator.Play(clipName, 0, 0.0f);
        Instance.EvSequenceStart();

        // A change of BGM block since the last clip_on triggers the level-up effect once for that
        // block.
        if (Instance.currentSequence != PlaySoundManager.GetCurrentBgmBlock())
        {
            Instance.currentSequence = PlaySoundManager.GetCurrentBgmBlock();
            EffectManager.PlaySequenceLvUpEffect();
        }

        // Switching to a different clip queues the level-up SE on the next Beat8.
        if (Instance.currentAnimName != clipName)
        {
            Instance.currentAnimName = clipName;
            PlayInGameSe(SeType.eInGameId.lvup, Beat.Type.Beat8);
        }
    }

    public static void MoveLastBlock()
    {
        // The blocks are numbered from zero, so the last one is numBlocks - 1.
        int lastBlock = Instance.bgm.info.numBlocks - 1;
        Instance.bgm.MoveBlock(lastBlock);
    }

    /// <summary>
    /// android端末向けに、LowLatencyでの起動をするかしないかを決める
    /// </summary>
    /// <param name="isLowLatency"></param>
    public static void SetAndroidLowLatency(bool isLowLatency)
    {
        Instance.se.SetAndroidLowLatency(isLowLatency);
    }

    private static void QuantizeBar(Beat.Type type, Tempo tempo)
    {
        // Subscribers get the value from before the toggle: false, true, false, and so on.
        Instance.EvQuantizeBar(Instance.isEven);
        Instance.isEven = !Instance.isEven;
    }

    private static void Quantize2Bar(Beat.Type type, Tempo tempo)
    {
        // Trace: bar 1 fires only the avatar event. Bar 2 makes count 1, and bar 3 makes count 2,
        // which fires both events and resets count. Bar 5 fires next, so after the first bar the
        // events come every second bar.
        if (Instance.first)
        {
            Instance.first = false;

            if (Instance.EvQuantize2BarAvatar != null)
            {
                Instance.EvQuantize2BarAvatar();
            }
        }
        else
        {
            Instance.count++;
            // Reaching two triggers the shared event, then the optional avatar event.
            if (Instance.count >= 2)
            {
                Instance.EvQuantize2Bar();
                if (Instance.EvQuantize2BarAvatar != null)
                {
                    Instance.EvQuantize2BarAvatar();
                }
                Instance.count = 0;
            }
        }
    }

    private static void Quantize8Beats(Beat.Type type, Tempo tempo)
    {
        // With eight Beat4 ticks needed per event, the ninth tick starts the next cycle at 1.
        Instance.beatCount++;

        if (Instance.beatCount < 8)
        {
            return;
        }

        if (Instance.EvQuantize8Beats != null)
        {
            Instance.EvQuantize8Beats();
        }
        Instance.beatCount = 0;
    }

    private void Update()
    {
        timer += Time.deltaTime;

        if (quantizer != null)
        {
            quantizer.Update();
        }

        if (analyzer != null)
        {
            UpdateSpectrumAnalyzer();
        }

        // Finishes the deferred teardown that ResetEvent started, once the stop it requested has
        // taken effect.
        if (resetFlag == true && Instance.bgm.AtomSrc.player.GetStatus() == CriAtomExPlayer.Status.Stop)
        {
            resetFlag = false;
            analyzer.DetachExPlayer();
            analyzer.Dispose();
            analyzer = null;
        }

        // Runs every frame, even when no quantizer or analyzer is active.
        Instance.inGameSeList.Clear();
    }

    private void UpdateSpectrumAnalyzer()
    {
        analyzer.GetSpectrumLevels(ref levels);
        for (int i = 0; i < spectrum.Length; i++)
        {
            // Converts the linear amplitude to decibels. A level of 0 gives negative infinity,
            // which the clamp below turns into 0.
            float dB = 20.0f * Mathf.Log10(levels[i]);
            // Shifts by 96 dB and divides by 150. For example, -36 dB gives 60 / 150 = 0.4 and a
            // slider value of 9.6, while full scale at 0 dB gives 0.64 and a value of 15.36.
            float level = (dB + 96.0f) / (354.0f - 204.0f);
            level = level < 0.0f ? 0.0f : level;
            spectrum[i].value = level * 24.0f;
        }
    }

    private static void DetachQuantizer()
    {
        if (Instance.quantizer != null)
        {
            // Detaches exactly the three handlers that PlayBgm attached.
            Instance.quantizer.Detach(Beat.Type.Bar, Quantize2Bar);
            Instance.quantizer.Detach(Beat.Type.Bar, QuantizeBar);
            Instance.quantizer.Detach(Beat.Type.Beat4, Quantize8Beats);
            Instance.quantizer = null;
        }
    }

    public static void ResetEvent()
    {
        Instance.skin = null;
        Instance.animator = null;
        Instance.first = true;
        Instance.count = 0;
        Instance.beatCount = 0;
        Instance.currentSequence = -1;
        // Drops every subscriber, so callers must register again after a reset.
        Instance.EvQuantize2Bar = null;
        Instance.EvQuantize2BarAvatar = null;
        Instance.EvQuantizeBar = null; 
        Instance.EvSequenceStart = null;
        Instance.EvQuantize8Beats = null;
        DetachQuantizer();

        if(Instance.soundSequenceHandler != null)
        {
            Instance.soundSequenceHandler.ClearCallbacks();
            Instance.soundSequenceHandler = null;
        }

        // The player is stopped here, but the analyzer is disposed later in Update once the player
        // status reads Stop.
        if (Instance.analyzer != null)
        {
            Instance.bgm.AtomSrc.player.ResetParameters();
            Instance.bgm.AtomSrc.player.Stop();
            Instance.resetFlag = true;
        }     
    }

    protected override void OnDestroy()
    {
        ResetEvent();
        // Update no longer runs to finish the reset, so the analyzer is released here.
        if (analyzer != null)
        {
            analyzer.DetachExPlayer();
            analyzer.Dispose();
        }
    }

    /// <summary>
    /// Stores the live block index from the playback rather than the cached currentSequence.
    /// </summary>
    public string Serialize()
    {
        resumeData = new ResumeData();
        resumeData.bgmName = this.bgmName;
        resumeData.seName = this.seName;
        resumeData.currentAnimName = this.currentAnimName;
        resumeData.currentSequence = GetCurrentBgmBlock();
        return JsonUtility.ToJson(resumeData);
    }

    public void Deserialize(string json)
    {
        resumeData = new ResumeData();
        // Overwrites a fresh instance, so any field missing from the JSON keeps its default, such
        // as -1 for currentSequence.
        JsonUtility.FromJsonOverwrite(json, resumeData);
        this.bgmName = resumeData.bgmName;
        this.seName = resumeData.seName;
        this.currentAnimName = resumeData.currentAnimName;
        this.currentSequence = resumeData.currentSequence;
        // Reloads the saved cue sheets before the sequence handler is wired up again, in the same
        // way as InitializeInGame.
        SetCueSheetName(Instance.bgmName, Instance.seName);

        this.soundSequenceHandler = Instance.GetComponent<SoundSequenceHandler>();
        this.soundSequenceHandler.Initialize();
        this.soundSequenceHandler.Attach(SoundSequenceHandler.eEventId.clip_on, AnimationSequencer);
        // Makes playback begin at the saved block.
        SetFirstBlockIndex(resumeData.currentSequence);
    }

}
