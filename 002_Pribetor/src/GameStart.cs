/*
 * A state with no work of its own that passes control straight to InGame on entry.
 */
using UnityEngine;

public class GameStart : GameState
{
    public override void Initialize()
    {
    
    }

    public override void StartAction()
    {
            GameStateManager.ChangeGameState(GameStateManager.eState.InGame);
    }

        public override void InAction ()
        {

        }

	public override void EndAction()
    {

    }
}
