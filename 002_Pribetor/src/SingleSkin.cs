/*
 * Shows one skin icon in a list. Initialize stores the id, sprite and the unlocked and confirmed
 * flags, then shows the "new" badge only for a skin that is unlocked but not yet confirmed.
 * SetConfirm can later mark the skin confirmed, and RegisterCallBack wires a click handler onto
 * the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleSkin : MonoBehaviour
{
	public int SkinId { get { return skinId; } }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(int skinId, Sprite skinSprite, bool isUnlocked, bool isConfirmed)
	{
		this.skinId = skinId;
		skinImage.sprite = skinSprite;
		this.isUnlocked = isUnlocked;
		this.isConfirmed = isConfirmed;

		SetNewImage();
	}

	public bool IsUnclocked
	{
		get { return isUnlocked; }
	}

	public bool IsConfirmed
	{
		get { return isConfirmed; }
	}

	// newを表示するかしないかをスキン状況で判断する
	private void SetNewImage()
	{
		// Hardスキンで確認ずみ or スキンが解放されていないとき
		if (isConfirmed || false == isUnlocked)
		{
			// newフラグをOFFに
			newImage.enabled = false;
		}
		else
		{
			// それ以外はnewフラグをONに
			newImage.enabled = true;
		}
	}

	/// <summary>
	/// 確認したかどうか
	/// </summary>
	public void SetConfirm(bool isConfirmed)
	{
		// Confirmation is one-way: once the flag is true, later calls, even with false, leave the
		// flag and the badge unchanged.
		if (this.isConfirmed)
		{
			return;
		}
		this.isConfirmed = isConfirmed;
		SetNewImage();
	}

	/// <summary>
	/// コールバック登録
	/// </summary>
	public void RegisterCallBack(UnityEngine.Events.UnityAction callBack)
	{
		// Listeners accumulate: each call adds another handler and keeps the earlier ones.
		button.onClick.AddListener(callBack);
	}

	public UnityEngine.Sprite GetNowSkinImage()
	{
		return skinImage.sprite;
	}

	[SerializeField]
	private int skinId;

	[SerializeField]
	private bool isUnlocked;

	[SerializeField]
	private bool isConfirmed;

	[SerializeField]
	private UnityEngine.UI.Image skinImage;

	[SerializeField]
	private UnityEngine.UI.Image newImage;

	[SerializeField]
	private UnityEngine.UI.Button button;
}
