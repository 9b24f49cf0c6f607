/*
 * Playing state: on entry it resumes from pause, or it starts the BGM and enables the pause
 * button, then starts the timer. Each frame it adds to the game timer.
 */
using UnityEngine;

public class GameInGame : GameState
{
        public override void Initialize()
        {
    
        }

        public override void StartAction()
        {
                // A paused sound manager marks a return from pause rather than a fresh start.
                if (PlaySoundManager.IsPaused())
                {
                        PlaySoundManager.Resume();
                        SingletonMonoBehaviour<GameManager>.Instance.PauseTransition(false);
                SingletonMonoBehaviour<GameAvatarManager>.Instance.InGame();
                }
                else
                {
                        PlaySoundManager.PlayBgm();
                        SingletonMonoBehaviour<GameManager>.Instance.ActivePauseButton();
                }

                SingletonMonoBehaviour<Timer>.Instance.TimerStart();
        }

        public override void InAction()
        {
                GameInfomationManager.AddTimer();
        }

        public override void EndAction()
        {
    
        }
}
