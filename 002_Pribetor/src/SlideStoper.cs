/*
 * Shows one background object per skin. For cleared skins it fires each object's StartTrigger in
 * turn and, 0.4 seconds after each trigger, calls the registered sync callbacks with the 1-based
 * count.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SlideStoper : MonoBehaviour
{
	[SerializeField]
	private GameObject[] backGroundObj;
	
	/// <summary>クリア演出と同期して呼ばれるコールバック</summary>
	private Action<int> EvSyncClear;

	// 同期コールバックを登録する
	public void AddSyncEvent(Action<int> callBack)
	{
		this.EvSyncClear += callBack;
	}

	// ジャケットの数だけオブジェクトを表示する
	public void DisplaySkinObject(int skinNum)
	{
		// いったんすべて非表示にする
		for (int i = 0; i < backGroundObj.Length; i++)
		{
			// 非表示
			backGroundObj[i].SetActive(false);
		}
		// skinNum is used directly as a count into backGroundObj, so it must not exceed the array
		// length; the same holds for num in the clear coroutine.
		for (int i = 0; i < skinNum; i++)
		{
			backGroundObj[i].SetActive(true);
		}
	}

	/// <summary>
	/// クリアしたスキンの数だけアニメーションのトリガーを設定する
	/// </summary>
	/// <param name="clearNum"></param>
	public void SetClearSkinNum(int clearNum)
	{
		this.StartCoroutine(this.IESetClearSkinNum(clearNum));
	}


	private IEnumerator IESetClearSkinNum(int num)
	{
		yield return new WaitForSeconds(0.3f);
		for(int i = 0; i < num; i++)
		{
			backGroundObj[i].GetComponent<Animator>().SetTrigger("StartTrigger");

			yield return new WaitForSeconds(0.4f);
			
			this.EvSyncClear(i + 1); // same time callback
			
			yield return new WaitForSeconds(0.1f);
		}
	}
}
