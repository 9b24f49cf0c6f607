/*
 * Base class for the states that GameStateManager swaps between and drives.
 */
using UnityEngine;

public abstract class GameState
{
    public abstract void Initialize ();
    public abstract void StartAction();
    public abstract void InAction ();
    public abstract void EndAction ();
}
