/*
 * At Start, deactivates every GameObject in the serialized list, skipping empty or destroyed
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// デバッグモードでのみ有効なオブジェクト
/// </summary>
/// <description>
/// デバッグモードでのみ有効なゲームオブジェクト（MenuSceneのチームIDを表示するオブジェクトなど）
/// </description>
public class DebugObjects : MonoBehaviour
{

	[SerializeField]
	[Header ("デバッグモードでのみ有効なオブジェクト")]
	private List<GameObject> objects = new List<GameObject>();


	private void Start ()
	{
		foreach (GameObject obj in objects)
		{
			if (obj)
			{
				obj.SetActive (false);
			}
		}
	}
}
