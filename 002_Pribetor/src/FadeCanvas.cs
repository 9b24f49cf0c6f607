using UnityEngine;

/// <summary>
/// Fades the CanvasGroup of its object in (alpha 0 to 1) over FadeInSec or out (1 to 0) over
/// FadeOutSec, a step each frame.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class FadeCanvas : MonoBehaviour
{
	[SerializeField]
	private float fadeInSec = 0.5f;
	[SerializeField]
	private float fadeOutSec = 0.5f;

	private CanvasGroup canvasGroup;
	private bool fadeIn;
	private float fadeSec = -1f;	// length of the running fade; below 0 when none runs
	private float elapsed;

	public float FadeInSec { get { return fadeInSec; } }
	public float FadeOutSec { get { return fadeOutSec; } }

	public void StartFadeIn()
	{
		StartFade(true, fadeInSec);
	}

	public void StartFadeOut()
	{
		StartFade(false, fadeOutSec);
	}

	private void StartFade(bool fadeIn, float sec)
	{
		canvasGroup = GetComponent<CanvasGroup>();
		this.fadeIn = fadeIn;
		fadeSec = sec;
		elapsed = 0f;
		canvasGroup.alpha = fadeIn ? 0f : 1f;
	}

	private void Update()
	{
		if (fadeSec < 0f)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float rate = elapsed < fadeSec ? elapsed / fadeSec : 1f;
		canvasGroup.alpha = fadeIn ? rate : 1f - rate;
		if (rate >= 1f)
		{
			fadeSec = -1f;
		}
	}
}
