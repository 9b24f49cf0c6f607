/*
 * End state: on entry it stops the timer and plays the clear or game-over sound and effect, chosen
 * by GameManager.GameClearFlag. It then schedules the RESULT scene after 3.5 seconds and deletes
 * the file at Global.GameResumePath.
 */
using UnityEngine;

public class GameEnd : GameState
{
        private bool isOneEnd;

        public override void Initialize()
        {
                this.isOneEnd = false;
        }

        public override void StartAction()
        {
                // isOneEnd makes repeated entries into End do nothing until Initialize clears it.
                if (this.isOneEnd)
                        return;

                this.isOneEnd = true;
                SingletonMonoBehaviour<Timer>.Instance.TimerStop();

                if (SingletonMonoBehaviour<GameManager>.Instance.GameClearFlag)
                {
                        PlaySoundManager.PlayInGameSeFast(SeType.eInGameId.clear);
                        SingletonMonoBehaviour<StateEffectManager>.Instance.InstantiateGameClearEffect();
                }
                else
                {
                        PlaySoundManager.PlayInGameSeFast(SeType.eInGameId.gameOver);
                        SingletonMonoBehaviour<StateEffectManager>.Instance.InstantiateGameOverEffect();
                }

                SingletonMonoBehaviour<GameManager>.Instance.ChangeScene(SceneChanger.eScene.RESULT, 3.5f);

                System.IO.File.Delete(Global.GameResumePath);
        }

        public override void InAction ()
        {

        }

	public override void EndAction()
        {
    
        }
}
