using UnityEngine;
using System.Collections.Generic;

public class ActivePlatformObject : MonoBehaviour
{
	[SerializeField]
	private eActivePlatform activePlatform = eActivePlatform.All;

	[SerializeField]
	private List<GameObject> activeGameObjects;

	eActivePlatform lastActivePlatform = eActivePlatform.None;

	void Awake()
	{
		UpdateActivePlatformObject();
	}

	private void UpdateActivePlatformObject()
	{
		bool isActive = true;

		switch (this.activePlatform)
		{
			case eActivePlatform.None:
				// 表示しない
				isActive = false;
				break;

			case eActivePlatform.Android:
#if !UNITY_ANDROID && !UNITY_EDITOR
				isActive = false;
#endif
				break;
			case eActivePlatform.iOS:
#if !UNITY_IOS && !UNITY_EDITOR
				isActive = false;
#endif
				break;
			case eActivePlatform.UnityEditor:
#if !UNITY_EDITOR
				isActive = false;
#endif
				break;
		}

		activeGameObjects.ForEach(g => { g.SetActive(isActive); });

		lastActivePlatform = this.activePlatform;
	}

	void Update()
	{
		if (this.activePlatform != this.lastActivePlatform)
		{
			UpdateActivePlatformObject();
		}
	}
}
