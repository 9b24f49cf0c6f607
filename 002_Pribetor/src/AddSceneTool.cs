/*
 * Registers an additively loaded scene with OutGameScene on its first frame, passing its footer
 * and header flags, and exposes its entry and exit staging events and its scene name. When started
 * without an out-game scene, Awake asks SceneChanger to load this scene by its own name.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class AddSceneTool : MonoBehaviour
{

	[TooltipAttribute("追加ロードしたシーン名")]
	[SerializeField]
	private string sceanName;

	[TooltipAttribute("シーン開始演出処理")]
	[SerializeField]
	private UnityEvent evEntryScreenStaging;

	[TooltipAttribute("シーン終了演出処理")]
	[SerializeField]
	private UnityEvent evExitScreenStaging;

	[TooltipAttribute("フッターが追加される")]
	[SerializeField]
	private bool useFooter;

	[TooltipAttribute("ヘッダーが追加される")]
	[SerializeField]
	private bool useHeader;

	bool isEntried;

	void Awake()
	{
		// 直接起動された場合
		if (!SceneChanger.ExistOutGameScene())
		{
			SceneChanger.ChangeScene(sceanName);
		}
	}

	void Update()
	{
		if (isEntried)
		{
			// 二重に呼ぶの防止
			return;
		}
		// The flag is set before the request, so every later frame returns early and the scene is
		// registered once per instance.
		isEntried = true;

		OutGameScene.RequestEntryScene(this, useFooter, useHeader);
	}

	public void OnEntryScreenStaging()
	{
		// 開始演出処理
		evEntryScreenStaging.Invoke();
	}

	public void OnExitScreenStaging()
	{
		// 終了演出処理
		evExitScreenStaging.Invoke();
	}

	public string GetSceneName()
	{
		return sceanName;
	}
}
