/*
 * Static state machine for a play session: ChangeGameState stores the new eState, swaps in the
 * matching shared GameState instance and calls its StartAction. Update then calls the current
 * state's InAction every frame. gameState stays null until the first ChangeGameState, so no
 * per-frame work runs before then, even though currentGameState starts at BeforeStart. The state
 * instances are static, so their fields outlive a scene and are reset only by the Initialize calls
 * in Start.
 */
using UnityEngine;
using System.Collections;

public class GameStateManager : MonoBehaviour
{
	static GameState gameState = null;

	public enum eState
	{
		BeforeStart,
		Start,
		InGame,
		Wait,
		End
	}

	[SerializeField] static eState currentGameState = eState.BeforeStart;

	//PlayのStateインスタンス
        private static GameStart        gameStart       = new GameStart();
        private static GameBeforeStart  gameBeforeStart = new GameBeforeStart();
        private static GameInGame       gameInGame      = new GameInGame();
        private static GameWait         gameWait        = new GameWait();
        private static GameEnd          gameEnd         = new GameEnd();

    #region GameState変更

    //Playのstateを変更
    public static void ChangeGameState(eState state)
    {
        //ゲームのステートを変更
        currentGameState = state;

        //State用変数を変更
        ChangeStateClass();

        //ステートを開始
        StateAction();
    }

    //Playのstateに基づいてStateインスタンスを変更(状態遷移)
    private static void ChangeStateClass()
    {
        switch (currentGameState)
        {
            case eState.BeforeStart:
                    gameState = gameBeforeStart;
                break;
            case eState.Start:
                    gameState = gameStart;
                break;
            case eState.InGame:
                    gameState = gameInGame;
                break;
            case eState.Wait:
                    gameState = gameWait;
                break;
            case eState.End:
                    gameState = gameEnd;
                break;
        }
    }

    public static bool IsInGame()
    {
        if (currentGameState == eState.InGame)
            return true;

        return false;
    }

    public static bool IsEndGame()
    {
        if (currentGameState == eState.End)
            return true;

        return false;
    }

    public static void StateAction()
    {
        // Throws NullReferenceException if called before any ChangeGameState has set gameState.
        gameState.StartAction();
    }
    #endregion

    private void Start()
    {
        gameBeforeStart.Initialize();
        gameStart.Initialize();
        gameInGame.Initialize();
        gameWait.Initialize();
        gameEnd.Initialize();
        StartCoroutine(IEEveryplayStart());

    }

    private void Update ()
	{
		if (gameState != null)
		{
			gameState.InAction();
		}
	}

        private IEnumerator IEEveryplayStart()
        {
                // When recording is on, Android low-latency audio is turned off first. For FullOn
                // with face camera permission, the face camera session is started and awaited
                // before recording begins.
                if (PlayerData.GetRecordingType() != PlayerData.eRecordingType.Off)
                {
                        PlaySoundManager.SetAndroidLowLatency(false);

          		if (PlayerData.GetRecordingType() == PlayerData.eRecordingType.FullOn && Everyplay.FaceCamIsRecordingPermissionGranted())
          		{
                                Everyplay.FaceCamStartSession();
                                yield return new WaitWhile(() => !Everyplay.FaceCamIsSessionRunning());
          		}
                        Everyplay.StartRecording();
                }
        }
}
