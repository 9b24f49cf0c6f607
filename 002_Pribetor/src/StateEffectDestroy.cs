/*
 * Destroys its own state effect object; for the Start type it first moves the game into InGame,
 * and the other types only destroy.
 */
using UnityEngine;

public class StateEffectDestroy : MonoBehaviour
{
	[SerializeField]private eStateEffectType type;
	private enum eStateEffectType
	{
		Start = 0,
		BlockWin,
		BlockLose,
		HpWin,
		HpLose,
		TimeUp
	}

	public void DestroyStateEffect()
	{
		switch(type)
		{
		case eStateEffectType.Start:
			GameStateManager.ChangeGameState(GameStateManager.eState.InGame);
			break;
		case eStateEffectType.BlockWin:
		case eStateEffectType.BlockLose:
		case eStateEffectType.HpWin:
		case eStateEffectType.HpLose:
		case eStateEffectType.TimeUp:
			break;
		}
		Destroy(gameObject);
	}
}
