/*
 * Drives a stack of reward text rows. Initialize fills rows from a list of strings and hides the
 * spare rows. SlideIn and SlideOut start each row's slide coroutine with a delay that grows by
 * waitTime per row. SlideStop halts the coroutines from the latest slide.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRewardText : MonoBehaviour
{
	[SerializeField]
	private List<RewardText> rewardTextList;

	[SerializeField]
	private float waitTime = 0.1f;

	[SerializeField]
	private float moveSpeed = 30f;

	private List<Coroutine> slideCoroutineList = new List<Coroutine>();

	public void Initialize(List<string> list)
	{
		// Rows past the end of the list are hidden; e.g. 3 strings and 5 rows show rows 0 to 2.
		for (int i = 0; i < rewardTextList.Count; i++)
		{
			if (list.Count <= i)
			{
				rewardTextList[i].gameObject.SetActive(false);
				continue;
			}
			rewardTextList[i].gameObject.SetActive(true);
			rewardTextList[i].Initialize(list[i], true);
		}
	}

	public void SlideIn()
	{
		slideCoroutineList.Clear();
		float delay = 0f;
		foreach (RewardText rewardText in rewardTextList)
		{
			// Delays run 0, waitTime, 2·waitTime and so on; e.g. with 0.1 the fifth row gets a
			// delay of 0.4, hidden rows included.
			slideCoroutineList.Add(StartCoroutine(rewardText.SlideIn(delay, moveSpeed)));
			delay += waitTime;
		}
	}

	public void SlideOut()
	{
		slideCoroutineList.Clear();
		float delay = 0f;
		foreach (RewardText rewardText in rewardTextList)
		{
			slideCoroutineList.Add(StartCoroutine(rewardText.SlideOut(delay, moveSpeed)));
			delay += waitTime;
		}
	}

	public void SlideStop()
	{
		// Only the latest slide's coroutines are stopped, because SlideIn and SlideOut each clear
		// the list first.
		foreach (Coroutine slideCoroutine in slideCoroutineList)
		{
			StopCoroutine(slideCoroutine);
		}
	}
}
