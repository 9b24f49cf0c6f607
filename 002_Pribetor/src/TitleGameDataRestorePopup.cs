using UnityEngine;

/// <summary>
/// ゲームデータ復元ポップアップメニュー.
/// </summary>
public class TitleGameDataRestorePopup : MonoBehaviour
{
	/// <summary>
	/// Alletra Cloud.
	/// </summary>
	private AlletraCloud alletraCloud;

	/// <summary> 閉じる処理 </summary>
	public void OnCloseButton() {
		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Negative );
		PopupMenuLoader.CloseTopMenu();
	}

    /// <summary>
    /// ゲームデータダウンロード処理へ移行する.
    /// </summary>
    public void OnTapDownloadButton()
    {
		//タップ音
		PlaySoundManager.PlayOutGameSe (SeType.eOutGameId.Positive);

		//Alletra Cloud.
		if (alletraCloud == null) {
			// Looked up lazily on the first tap and cached for later taps.
			alletraCloud = SingletonMonoBehaviour<AlletraCloud>.Instance;
		}

		//ゲームデータ復元.
		alletraCloud.UserDataRestore ();
    }

}
