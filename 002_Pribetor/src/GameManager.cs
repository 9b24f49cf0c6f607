/*
 * Sets up or restores the game scene, switches between skins during play, and leaves for another
 * scene. On Awake it starts fresh, or, when a resume file exists and loads, it rebuilds each
 * component from the strings stored in ResumeData; a failed load falls back to a fresh start.
 * Serialize is handed to PlaySoundManager.AddQuantize2Bar as a callback and writes the resume file
 * only while the game state is in-game. ChangeSkin moves to the next skin: in album mode it
 * rebuilds every skin-dependent part, and in other modes it updates the round and the skill
 * parameters. Leaving goes through ChangeScene, which stops audio, resets pools, reports the clear
 * flag and unloads the Game scene.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
        [SerializeField]
          BackGround backGround;
        [SerializeField]
          Grid grid;
        [SerializeField]
          TimeLine timeline;
        [SerializeField]
          CreateBlock createBlock;
        [SerializeField]
          PlayerBlock playerBlock;
        [SerializeField]
          GameEnemyData enemyData;
        [SerializeField]
          GameAvatarManager gameAvatarManager;
        [SerializeField]
          SkinInfo skinInfo;
        [SerializeField]
          Round round;
        [SerializeField]
          Spectrum spectrum;
        [SerializeField]
          Button pauseButton;
        [SerializeField]
          SkillButtonGroup skillButtonGroup;

        /// <summary>
        ///ゲームをクリアしたかどうか
        /// リザルトシーンへ遷移するタイミングで使用する
        /// </summary>
        public bool GameClearFlag { get; private set; }

        /// <summary>ゲーム復帰用データ</summary>
        public ResumeData resumeData;

        /// <summary>
        /// Each string field holds one component's own Serialize output. oneGameScore,
        /// currentSkinIdx, statistics, pauseStart, existUnLock and roundNum are not assigned in
        /// this class; the object goes through GameInfomationManager.Serialize, and its return
        /// value is what gets saved.
        /// </summary>
        [Serializable]
        public class ResumeData
        {
        public string playerBlock;
        public string enemyData;
        public string gameAvatarManager;
        public string gameSkinManager;
        public string playSoundManager;
        public string skillGroup;
        public string oneGameScore;
        public int currentSkinIdx;
        public string statistics;
        public DateTime pauseStart;
        public bool existUnLock;
        public int roundNum;
        };

        private void Awake()
        {
          // Runs before either setup path, so a restored game plays at the same capped frame rate.
          Application.targetFrameRate = 30;
          // A missing file means a new game. If a file exists, Deserialize must succeed before the
          // restore path is taken.
          if (!File.Exists(Global.GameResumePath))
          {
            Initialize();
          }
          else
          {
            if (Deserialize())
            {
                DeserializeInitialize();
            }
            else
            {
                Initialize();
            }
          }

          // Registered after setup, so the first save sees initialized components.
          PlaySoundManager.AddQuantize2Bar(Serialize);
        }

        /// <summary>
        /// ゲーム設定初期化
        /// </summary>
        private void Initialize()
        {
                // Order matters: GameInfomationManager must start before the skin is chosen, and
                // the skin must be chosen before any component that takes skinId is initialized.
                GameClearFlag = false;
                spectrum.Initialize();

                GameInfomationManager.StartGame();
                GameInfomationManager.StartOrNextSkin();

                UiManager.Instance.Initialize();
                grid.Initialize();
                var skinId = 0;
                // Single-skin and trial modes set player parameters from the skin detail id; every
                // other mode uses the plain skin id.
                if (GameInfomationManager.GameMode == PlayerData.eGameMode.SINGLE_SKIN ||
                    GameInfomationManager.GameMode == PlayerData.eGameMode.TRIAL)
                {
                  GameSkinManager.Instance.SingleSkinInitialize();
                  skinId = GameSkinManager.Instance.CurrentSkinId;
                  var detailId = GameSkinManager.Instance.CurrentSkinDetailId;
                  playerBlock.SetSkinParamByDetailId(detailId);
                }
          else
          {
            GameSkinManager.Instance.Initialize();
            skinId = GameSkinManager.Instance.CurrentSkinId;
            playerBlock.SetSkinParamBySkinId(skinId);
          }
          GameSkinManager.Instance.SetSkinBlockSprite();
          InitializeBySkinId(skinId);
          PlaySoundManager.Instance.SetFirstBlockIndex(0);
        }

    /// <summary>
    /// Shared skin-dependent setup for a new game. playerBlock is initialized first, before the
    /// components that receive the skin id.
    /// </summary>
    private void InitializeBySkinId(int skinId)
    {

        playerBlock.Initialize();

        backGround.Initialize(skinId);
        PlaySoundManager.InitializeInGame(skinId);

        timeline.Initialize();

        createBlock.Initialize(skinId);

        enemyData.Initialize(skinId);

        gameAvatarManager.Initialize(skinId);

        skinInfo.SetTextBySkinId(skinId);
    }

        public void ChangeSkin()
        {
                // The next skin and its block sprites are set up before CurrentSkinId is read
                // below.
                GameSkinManager.Instance.NextSkin();
                GameSkinManager.Instance.SetSkinBlockSprite();

                var skinId = GameSkinManager.Instance.CurrentSkinId;
                if (GameInfomationManager.GameMode == PlayerData.eGameMode.ALBUM)
                {
                  // アルバムはスキンが切り替わる度にコンボを切る
                  GameInfomationManager.StartOrNextSkin();
                  OneGameInfo.Instance.ResetFallSquareNum();

                  // スキン切り替わり物の再設定
                  PlaySoundManager.SetSkinMusic(skinId);
                  backGround.Initialize(skinId);
                  createBlock.SetSkin(skinId);
                  playerBlock.SetLoadedBlockSkin();
                  playerBlock.SetSkinParamBySkinId(skinId);
                  enemyData.Initialize(skinId);
                  gameAvatarManager.Initialize(skinId);
                  skinInfo.SetTextBySkinId(skinId);
                }
                else
                {
                  // In non-album modes only the round counter and the skill parameters change;
                  // background, music and enemy setup keep their current skin.
                  GameInfomationManager.IncrementRoundNum();

                  // スキルパラメータは計算結果を保持するスキンidで行う
                  var detailId = GameSkinManager.Instance.CurrentSkinDetailId;
                  playerBlock.SetSkinParamByDetailId(detailId);
                }

                if(GameInfomationManager.GameLevel == PlayerData.eGameLevel.ENDLESS)
                {
                  // The on-screen round number is only refreshed in endless difficulty.
                  round.SetRoundNum(GameInfomationManager.RoundNum);
                }

                // These resets run for every mode, so each skin restarts its timeline, first block
                // index and BGM.
                OneGameInfo.Instance.ResetOneSkinSquare();
                timeline.Reset();
                PlaySoundManager.Instance.SetFirstBlockIndex(0);
                PlaySoundManager.PlayBgm();
                enemyData.SetSkinData(skinId);
        }

        /// <summary>
        /// リザルトシーンへ移るタイミングでこの関数を使用する
        /// </summary>
        public void TransitionSkin()
        {
            backGround.PlayTransition();
        }

        /// <summary>
        /// 遷移中のポーズ状態セット
        /// </summary>
        /// <param name="isPause"></param>
        public void PauseTransition(bool isPause)
        {
            backGround.PauseTransition(isPause);
        }

        /// <summary>
        /// ポーズボタンを押せられるようにする
        /// </summary>
        public void ActivePauseButton()
        {
            pauseButton.interactable = true;
        }

        /// <summary>
        /// ゲームクリア状態にして遷移する
        /// </summary>
        public void GameClear()
        {
          // Guards against a second clear after the game has already ended, which would otherwise
          // re-enter the End state.
          if (GameStateManager.IsEndGame())
          {
            return;
          }

          GameClearFlag = true;
          GameStateManager.ChangeGameState(GameStateManager.eState.End);
        }

    /// <summary>
    /// 指定したシーンに移動する
    /// リザルトへ移るタイミングで使用する
    /// </summary>
    /// <param name="eScene"></param>
    public void ChangeScene(SceneChanger.eScene eScene, float waitTime = 0f)
    {
        StartCoroutine(WaitChangeScene(eScene, waitTime));
    }

        /// <summary>
        /// After the delay, paused audio is resumed before being stopped, and the block pool is
        /// reset. EndGame then receives GameClearFlag. The new scene is requested before the Game
        /// scene and the in-game atlases are released.
        /// </summary>
        private IEnumerator WaitChangeScene(SceneChanger.eScene eScene, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            if (PlaySoundManager.IsPaused())
            {
                    PlaySoundManager.Resume();
            }
            PlaySoundManager.StopBgm();
            PlaySoundManager.ResetEvent();
            BlockPool.ResetBlockPool();

            GameInfomationManager.EndGame(GameClearFlag);

            SceneChanger.ChangeScene(eScene);

            OutGameScene.DeleteSceneBySceneName("Game");
            AtlasCache.DeleteAtlasInGameOrOutGame(false);
        }

        public void Serialize()
        {
          // Outside the in-game state the previous resume file is left as it is.
          if (!GameStateManager.IsInGame())
          {
            return;
          }

          resumeData = new ResumeData();
          resumeData.playerBlock = playerBlock.Serialize();
          resumeData.enemyData = enemyData.Serialize();
          resumeData.gameAvatarManager = gameAvatarManager.Serialize();
          resumeData.gameSkinManager = GameSkinManager.Instance.Serialize();
          resumeData.playSoundManager = PlaySoundManager.Instance.Serialize();
          resumeData.skillGroup = skillButtonGroup.Serialize();

          resumeData = GameInfomationManager.Serialize(resumeData);

          // A null string is passed by reference to FileSaver.Save, and this method never reads it
          // afterwards.
          string cloudSaveData = null;
          FileSaver.Save(Global.GameResumePath, resumeData, ref cloudSaveData);
        }

        private bool Deserialize()
        {
          // A null result yields an empty ResumeData and false, so Awake falls back to Initialize.
          resumeData = FileSaver.Load<ResumeData>(Global.GameResumePath);

          if (resumeData == null)
          {
            resumeData = new ResumeData();
            return false;
          }

          // スキンの復元
          GameSkinManager.Instance.Deserialize(resumeData.gameSkinManager);

          return true;
        }

        private void DeserializeInitialize()
        {
                GameClearFlag = false;
                spectrum.Initialize();

                GameInfomationManager.StartGame();
                GameInfomationManager.StartOrNextSkin();     // 呼び忘れ対策のため

                // Runs after StartGame and StartOrNextSkin, so the saved values overwrite the
                // freshly started ones. isResume marks the session as restored.
                GameInfomationManager.Deserialize(resumeData);
                GameInfomationManager.isResume = true;
                UiManager.Instance.Initialize();
                grid.Initialize();
                var skinId = GameSkinManager.Instance.CurrentSkinId;
                if (GameInfomationManager.GameMode == PlayerData.eGameMode.SINGLE_SKIN ||
                    GameInfomationManager.GameMode == PlayerData.eGameMode.TRIAL)
                {
                  var detailId = GameSkinManager.Instance.CurrentSkinDetailId;
                  playerBlock.SetSkinParamByDetailId(detailId);
                }
                else
                {
                  playerBlock.SetSkinParamBySkinId(skinId);
                }

                GameSkinManager.Instance.SetSkinBlockSprite();
                // Player block state is applied after the skin parameters and sprites, so it loads
                // on top of the restored skin.
                playerBlock.Deserialize(resumeData.playerBlock);
                backGround.Initialize(skinId);

                PlaySoundManager.Instance.Deserialize(resumeData.playSoundManager);

                timeline.Initialize();

                gameAvatarManager.Deserialize(resumeData.gameAvatarManager);
                enemyData.Deserialize(resumeData.enemyData, skinId);
                skinInfo.SetTextBySkinId(skinId);

                skillButtonGroup.Deserialize(resumeData.skillGroup);

                // 一定時間間ポーズしておく
                StartCoroutine(IEPause());
        }

        /// <summary>
        /// Waits two frames before changing state, so the restored components have started. It then
        /// puts the game in the Start state and opens the options through the PauseButton on the
        /// object named "Pause", which needs such an object in the scene. After one more frame the
        /// enemy skin-clear check decides whether playback restarts from block index 0.
        /// </summary>
        private IEnumerator IEPause()
        {
            yield return null;
            yield return null;

            // 再生は明示的に始めるのでゲームの現在状況は止まった状態に遷移させる
            GameStateManager.ChangeGameState(GameStateManager.eState.Start);

            // ポーズボタン経由での擬似ポーズという異例のポーズ状態にしている
            PauseButton pauseButton = GameObject.Find("Pause").GetComponent<PauseButton>();
            pauseButton.OnOptionButton();

            yield return null;

            enemyData.NextSkinClear();
            // 遷移してない場合はスキンの始まり(lowspeed audio)
            if (enemyData.IsSkinClear())
            {
                    PlaySoundManager.Instance.SetFirstBlockIndex(0);
            }
        }
}
