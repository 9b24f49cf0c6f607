/*
 * Plays a click sound through the CriAtomSource on the same GameObject, choosing the cue from an
 * int argument.
 */
using UnityEngine;

public class PlaySe: MonoBehaviour
{
	/// <summary>
	/// SE再生種別
	/// </summary>
	public enum SeType
	{
		negative,
		positive,
	}

	private CriAtomSource criAtomSource;

	void Start()
	{
		criAtomSource = this.GetComponent<CriAtomSource>();
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="seType"></param>
	public void PlayClickSe(int seType)
	{
		// 0 plays cue 0 and 1 plays cue 1; any other value plays nothing. Start must have run
		// first so that the source is set.
		switch(seType)
		{
		case (int)SeType.negative:
			criAtomSource.Play(0);
			break;
		case (int)SeType.positive:
			criAtomSource.Play(1);
			break;
		}
	}
}
