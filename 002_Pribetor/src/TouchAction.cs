/*
 * OnTouch calls the assigned act delegate and does nothing while it is null.
 */
using UnityEngine;
using System;

//汎用ボタンコンポーネント
public class TouchAction : MonoBehaviour
{
	public Action act;

	//ボタン入力時イベント
	public void OnTouch()
	{
		if(act != null)act();
	}
}
