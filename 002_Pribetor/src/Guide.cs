/*
 * Controls a guide marker over the grid: it sizes the marker from a cell size, remembers and
 * restores a default position, shows or hides its image, and in replay steps it sideways by half
 * its width.
 */
using UnityEngine;
using UnityEngine.UI;


public class Guide : MonoBehaviour
{
  [SerializeField]
	private RectTransform guideRect = default;

	[SerializeField]
	private Image guideImage = default;

	[SerializeField]
	private Vector2 defaultPosition = default;


	public enum Direction
	{
		Right,
		Left,
	}


	private void Awake()
  {
		GetRectTransformAndImage();
	}

	/// <summary>
	/// ガイドの幅を設定する
	/// </summary>
	/// <param name="gridSize">グリッドのサイズ</param>
	/// <param name="height">グリッドの高さ</param>
	public void SetGuideSize(float gridSize, int height)
  {
		if (guideRect == null)
    {
			GetRectTransformAndImage();
		}

		this.guideRect.sizeDelta = new Vector2(gridSize * 2, gridSize * (height - 2));
	}

	/// <summary>
	/// ガイドのデフォルト位置をセットする
	/// </summary>
	public void SetDefaultPosition()
  {
		// x is reset to 0 and only the current y is kept, so ReSetPosition always re-centres
		// horizontally.
		this.defaultPosition = new Vector2(0, guideRect.anchoredPosition.y);
	}

	/// <summary>
	/// ガイドの位置を初期位置に戻す
	/// </summary>
	public void ReSetPosition()
  {
		// Restoring the default position also hides the image; OnGuideImage shows it again.
		if (guideRect == null)
    {
			GetRectTransformAndImage();
		}

		guideImage.enabled = false;
		guideRect.anchoredPosition = defaultPosition;
	}

	/// <summary>
	/// ガイドを表示する
	/// </summary>
	public void OnGuideImage()
  {
		guideImage.enabled = true;
	}

	/// <summary>
	/// [リプレイ専用]ガイドの位置を動かす
	/// </summary>
	/// <param name="direction">ガイドを移動させる方向</param>
	public void MovePosition(Direction direction)
  {
		// The step is half the guide's width, which is one cell when the guide was sized by
		// SetGuideSize. Example: a 100-wide guide moves 50 per call.
		switch(direction)
		{
			case Direction.Right:
				this.guideRect.anchoredPosition = new Vector2(this.guideRect.anchoredPosition.x + this.guideRect.sizeDelta.x / 2, this.guideRect.anchoredPosition.y);
				break;
			case Direction.Left:
				this.guideRect.anchoredPosition = new Vector2(this.guideRect.anchoredPosition.x - this.guideRect.sizeDelta.x / 2, this.guideRect.anchoredPosition.y);
				break;
		}
	}

	public void ToggleGuideImage(bool desplay)
  {
		guideImage.enabled = desplay;
	}

	private void GetRectTransformAndImage()
  {
		guideRect = GetComponent<RectTransform>();

	}

	public Vector3 GetPosition()
  {
		return this.guideRect.anchoredPosition3D;
	}
}
