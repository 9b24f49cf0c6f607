/*
 * Game state entered when play is suspended: StartAction pauses music, stops sound effects, the
 * background transition, avatars and the timer; EndAction is empty, so leaving this state resumes
 * none of them.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameWait : GameState
{
        public GameWait() {}

        public override void Initialize()
        {
                
        }


        public override void StartAction()
        {
                PlaySoundManager.Pause();
                PlaySoundManager.StopSe();
                GameManager.Instance.PauseTransition(true);
                GameAvatarManager.Instance.Pause();
                Timer.Instance.TimerStop();
        }
        
        public override void InAction()
        {
                
        }
        
        
        public override void EndAction()
        {
                
        }

}
