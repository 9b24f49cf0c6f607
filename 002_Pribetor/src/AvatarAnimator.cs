using UnityEngine;

/// <summary>
/// Plays the states of an avatar prefab's Animator; each state is named after its eState value.
/// </summary>
[RequireComponent(typeof(Animator))]
public class AvatarAnimator : MonoBehaviour
{
	public enum eState
	{
		Idle,
		Purified
	}

	public void StartAnimation(eState state)
	{
		GetComponent<Animator>().Play(state.ToString());
	}

	/// <summary>
	/// Holds the animation where it is, or lets it run on.
	/// </summary>
	public void Pause(bool isPause)
	{
		GetComponent<Animator>().speed = isPause ? 0f : 1f;
	}
}
