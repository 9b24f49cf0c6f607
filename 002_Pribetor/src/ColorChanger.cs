/*
 * Fades the attached Image between per-level colours as a snap selector moves between difficulty
 * pages. Update polls the selector every frame, and FadeNextColor starts a fade only when the
 * level differs from currentLevel. CoFadeNextColor then steps the colour once per frame. Levels
 * the current package has not unlocked get UnlockColor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ColorChanger : MonoBehaviour
{
    private Image img;

    [SerializeField]
    float changeTime;

    [SerializeField]
    int changeFrameTime;

	[SerializeField]
	Mobcast.Coffee.UI.ScrollSnap selector;

	[SerializeField]
	private Color EasyColor;

	[SerializeField]
	private Color NormalColor;

	[SerializeField]
	private Color HardColor;

	[SerializeField]
	private Color EndlessColor;

	[SerializeField]
	private Color UnlockColor;

	private IDictionary<PlayerData.eGameLevel, Color> colorDic = new Dictionary<PlayerData.eGameLevel, Color>();

	private PlayerData.eGameLevel currentLevel = PlayerData.eGameLevel.EASY;

    private float stopTime = -1f;

    private void Awake()
    {
        img = GetComponent<Image>();
		colorDic.Add(PlayerData.eGameLevel.EASY, EasyColor);
		colorDic.Add(PlayerData.eGameLevel.NORMAL, NormalColor);
		colorDic.Add(PlayerData.eGameLevel.HARD, HardColor);
		colorDic.Add(PlayerData.eGameLevel.ENDLESS, EndlessColor);

	}

    private void Update()
    {
		int index = selector.snapIndex;
		if(index == -1)
        {
			return;
        }
		else
        {
			// The page index plus one gives the level enum value, so page 0 maps to value 1.
			PlayerData.eGameLevel level = (PlayerData.eGameLevel)(index + 1);
			FadeNextColor(level);
		}
    }

	/// <summary>
	/// 次の状態の色にゆっくり変化させる
	/// </summary>
	public void FadeNextColor(PlayerData.eGameLevel nextLevel)
    {
		// なにも変わんないならもどる
		if (currentLevel == nextLevel) return;

		// アンロックパックならアンロックの色に設定してえ
		Color from = UnlockColor;
		Color to = UnlockColor;
		// Unlocking follows enum order: a level above the package's unlock level has both from and
		// to set to UnlockColor, so the Image is set straight to that colour.
		if(PackageStateManager.GetUnLockLevel(GameInfomationManager.PackageId) >= nextLevel)
        {
			from = colorDic[currentLevel];
			to = colorDic[nextLevel];
		}

		currentLevel = nextLevel;
		StartCoroutine(CoFadeNextColor(from, to, changeFrameTime));
    }

    IEnumerator CoFadeNextColor(Color from, Color to, int d)
    {
		// Each frame adds (to - from) / d; e.g. d = 10 adds a tenth of the difference per frame
		// and lands on to after ten frames.
		Color dc = (to - from) / d;
		var c = from;
        for (int i = 0; i < d; i++)
        {
            yield return null;
            c += dc;
            img.color = c;
        }
    }
}
