using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows each sprite in turn: a blank interval, a fade in, a display time, then a fade out to the
/// next; after the last it moves to the title scene.
/// </summary>
public class SplashScene : MonoBehaviour
{
	/// <summary>
	/// 現在の表示画像
	/// </summary>
	[SerializeField]
	private Image spriteImage;
	/// <summary>
	/// 表示画像リスト
	/// </summary>
	[SerializeField]
	private List<Sprite> splashSpriteList = new List<Sprite> ();
	/// <summary>
	/// 表示時間
	/// </summary>
	[Header("表示時間")]
	[SerializeField]
	private float displayTime;
	/// <summary>
	/// 切り替えに要する時間
	/// </summary>
	[Header("切り替えに要する時間")]
	[SerializeField]
	private float fadeTime;
	/// <summary>
	/// 表示しない間隔の時間
	/// </summary>
	[Header("表示しない間隔の時間")]
	[SerializeField]
	private float intervalTime;
	/// <summary>
	/// フェードカバー
	/// </summary>
	[SerializeField]
	private Image fadeCover;
	/// <summary>
	/// 切り替え間隔フラグ
	/// </summary>
	private bool changeIntervalFLg = true;
	/// <summary>
	/// カウント変数
	/// </summary>
	private int cnt = 0;
	/// <summary>
	/// 更新用タイマー
	/// </summary>
	private float timer = 0.0f;
	/// <summary>
	/// フェード用タイマー
	/// </summary>
	private float fadeTimer = 0.0f;
	/// <summary>
	/// フェードインフラグ
	/// </summary>
	private bool fadeInFlg = false;

	/// <summary>
	/// 起動時処理
	/// </summary>
	void Awake()
	{
		// 電話使用許可を取っておく
		UniAndroidPermission.RequestPremission(AndroidPermission.READ_PHONE_STATE);
		// The list must hold at least one sprite, or indexing index cnt throws here.
		InitSplash ();
		// もし設定ミスなら
		if (fadeTime == 0 && intervalTime == 0) 
		{
			// フェード初期値オフに
			fadeCover.enabled = false;
		}
	}

	/// <summary>
	/// スプラッシュ初期化
	/// </summary>
	void InitSplash()
	{
		spriteImage.sprite = splashSpriteList [cnt];
		cnt++;
		// A zero fadeTime skips the fade in, which also avoids dividing by zero below.
		fadeInFlg = fadeTime > 0;
		fadeTimer = fadeTime;
	}

	/// <summary>
	/// スプラッシュ変更処理
	/// </summary>
	void ChangeSplash()
	{
		if (cnt >= splashSpriteList.Count) 
		{
            // シーン決定する
            ChangeScene();
        } 
		else 
		{
			changeIntervalFLg = true;
			InitSplash ();
		}
	}

	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	void FixedUpdate()
	{
		if (changeIntervalFLg) 
		{
			timer += Time.fixedDeltaTime;
			if (timer >= intervalTime) 
			{
				changeIntervalFLg = false;
				timer = 0f;
			}
			return;
		}

		// フェードインフラグあり
		if (fadeInFlg) 
		{
			fadeTimer -= Time.fixedDeltaTime;
			if (fadeTimer <= 0) 
			{
				fadeTimer = 0f;
				fadeInFlg = false;
			} 
			else 
			{
				Color color = fadeCover.color;
				// Alpha runs from 1 down to 0 as the timer counts down; for example, with fadeTime
				// 0.5 and 0.25 left, alpha is 0.5.
				color.a = fadeTimer / fadeTime;
				fadeCover.color = color;
			}
		} 
		else 
		{
			timer += Time.fixedDeltaTime;
			if (timer >= displayTime) 
			{
				// The fade out counts up from zero, which the fade in leaves behind; alpha rises
				// back to 1.
				fadeTimer += Time.fixedDeltaTime;
				if (fadeTimer >= fadeTime) 
				{
					timer = 0f;
					fadeTimer = fadeTime;
					ChangeSplash ();
				} 
				else 
				{
					Color color = fadeCover.color;
					color.a = fadeTimer / fadeTime;
					fadeCover.color = color;
				}
			}
		}

	}

    /// <summary>
    /// シーンを決める
    /// </summary>
    void ChangeScene()
    {
		spriteImage.enabled = false;
        SceneChanger.ChangeScene(SceneChanger.eScene.TITLE);
    }

	/// <summary>
	/// クリック時よばれる
	/// </summary>
	public void OnClick()
	{
		// Taps are ignored during a fade in; otherwise jumping the timer to displayTime starts the
		// fade out at once.
		if (fadeInFlg) {
			return;
		}
		timer = displayTime;
	}
}
