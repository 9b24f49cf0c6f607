/*
 * Back-to-title confirmation popup. Set fills the message and an optional title. OnTitle runs the
 * callback, restarts through GlobalInitializer and closes every popup, while OnCancel closes only
 * the top one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 共通タイトルへもどるのポップアップ処理
/// </summary>
public class QuitPopupMenu : MonoBehaviour {
	[SerializeField]
	private Text text;
	[SerializeField]
	private Text text2;
	// オーバーライドタイトル
	[SerializeField]
	private Text titleText;

	private System.Action callback;

	public void Set(string text, System.Action callback = null, string title = null) {
		this.text.text = text;
		text2.text = LocalizeManager.Text("QUIT_TITLE_BACK");
		if (string.IsNullOrEmpty(title) == false) {
			titleText.text = title;
		}

		this.callback = callback;
	}

	public void OnTitle() {
		if (callback != null) {
			callback();
		}
		// サウンド
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		GlobalInitializer.ReStart ();
		PopupMenuLoader.CloseMenuesAll();
	}

	public void OnCancel() {
		// サウンド
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
		PopupMenuLoader.CloseTopMenu();
	}
}
