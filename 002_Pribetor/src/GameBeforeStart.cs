/*
 * First game state: on the first play it saves that the in-game tutorial popup was shown and opens
 * the tutorial popups without changing state; otherwise it moves straight to Start.
 */
using UnityEngine;

public class GameBeforeStart : GameState
{
        public override void Initialize()
        {
    
        }

        public override void StartAction()
        {
                bool   IsTutorialInGamePopup = PlayerData.GetTutorialInGamePopup();

                if (!IsTutorialInGamePopup)
                {
                        // The flag is saved before the popups open, so they appear only once.
                        PlayerData.ChangeTutorialInGamePopup(true);

                        PopupMenuLoader.LoadTutorialInGameScreenPopup();
                        PopupMenuLoader.LoadTutorialPopup(true);
                }
                else
                {
                        GameStateManager.ChangeGameState(GameStateManager.eState.Start);
                }
        }

        public override void InAction ()
        {

        }

        public override void EndAction()
        {

        }
}
