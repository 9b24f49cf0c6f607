using UnityEngine;

public class SkinTest01 : MonoBehaviour {

    [SerializeField]
    private LuminesBgm bgm;

    [SerializeField]
    private LuminesSe se;

    [SerializeField]
    private GameObject skin;

    private Animator animator;

    // Use this for initialization
    void Awake() {

        // キューシート読み込み
        // load cuesheets
        LuminesSound.Load("OutOfTheBlue", "Test/OutOfTheBlue");
        // Cue sheets must be loaded here in Awake, before Start calls Play with one of these
        // names.
        LuminesSound.Load("Automations", "Test/Automations");
        LuminesSound.Load("IndiaSE", "IndiaSE");

        animator = skin.GetComponent<Animator>();

        var runtimeController = animator.runtimeAnimatorController;
        var clips = runtimeController.animationClips;
        for (var i = 0; i < clips.Length; i++)
        {
            var clip = clips[i];
        }
    }

    void Start()
    {
        Play("Automations");
    }

    /// <summary>
    /// 曲再生
    /// </summary>
    void Play(string cueSheetName)
    {
        // 停止してから
        // Stop
        bgm.Stop();

        // キューのセットと、開始タイミングの指定
        // set cue
        bgm.SetCue(cueSheetName, 0);


        // SE用キューのセットとテンポ設定
        // set cue for SE
        se.SetCue("IndiaSE");
        // SE tempo is taken from the BGM after its cue is set, so sound effects follow the tempo
        // of the cue just loaded.
        se.SetTempo(bgm.tempo);
        
        // BGM再生
        // play bgm
        bgm.Play();

        // Animation speed scales with tempo against a 120 BPM baseline: a 150 BPM cue plays clips
        // at 1.25x, a 60 BPM cue at 0.5x.
        animator.speed = (float)bgm.bpm / 120.0f;
    }

    /// <summary>
    /// ブロックジャンプ
    /// </summary>
    void NextBlock()
    {
        // ブロック番号＋１を指定してジャンプ
        // jump next block
        int seek = bgm.NextBlock();
    }

    void Update()
    {
        // スペースキー押下でNextBlockを呼ぶ
        // jump next block when space key is touched
        if (Input.GetKeyDown(KeyCode.Space))
        {
            NextBlock();
        }
        else if (Input.GetKeyDown(KeyCode.X))
        {
            // Toggles between the two loaded cue sheets; any other current sheet name switches to
            // OutOfTheBlue.
            var nextFile = bgm.cueSheet.name == "OutOfTheBlue" ? "Automations" : "OutOfTheBlue";
            Play(nextFile);
        }
    }
}
