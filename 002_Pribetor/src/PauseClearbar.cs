/*
 * One row of the pause screen's clear progress. Each method puts the three child objects into one
 * state: cleared, next to clear, or not cleared. The background is shown only in the first two
 * states.
 */
using UnityEngine;

public class PauseClearBar : MonoBehaviour
{
	[SerializeField]
	private GameObject bgObject;	
	[SerializeField]
	private GameObject clearObject;
	[SerializeField]
	private GameObject nextClearObject;

	public void Clear()
	{
		this.bgObject.SetActive(true);
		this.clearObject.SetActive(true);
		this.nextClearObject.SetActive(false);
	}

	public void NextClear()
	{
		this.bgObject.SetActive(true);
		this.clearObject.SetActive(false);
		this.nextClearObject.SetActive(true);
	}

	public void NotClear()
	{
		this.bgObject.SetActive(false);
		this.clearObject.SetActive(false);
		this.nextClearObject.SetActive(false);
	}
}
