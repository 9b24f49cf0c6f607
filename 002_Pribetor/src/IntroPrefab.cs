/*
 * Plays the intro animation once, timed by the length of the current Animator state, then ends by
 * mode. Tutorial mode destroys the object after that play or on any tap. Download mode needs both
 * the finished play and ActiveTaps before a tap destroys it, and shows TapOKText once both hold.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;


public class IntroPrefab : MonoBehaviour
{
	[SerializeField] Text   TapOKText;
	bool onePlayed;
	public bool ActiveTaps { get; set; }
	public enum eMode {
		Download,
		Tutorial
	}
	public eMode Mode { get; set; }


	// Use this for initialization
	void Start()
	{
		ActiveTaps = false;
		var anim = GetComponent<Animator>();
		AnimatorStateInfo currentState = anim.GetCurrentAnimatorStateInfo(0);
		StartCoroutine(IEWaitIntroPlay( currentState.length ));
	}

	private void Update()
	{
		if ( ActiveTaps && onePlayed ) {
			if ( Mode == eMode.Download ) {
				TapOKText.gameObject.SetActive( true );
			}
		}
	}

	IEnumerator IEWaitIntroPlay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		onePlayed = true;
		switch (Mode)
		{
			case eMode.Download:
				break;
			case eMode.Tutorial:
				Destroy(this.gameObject);
				break;
		}
	}
	public void OnTap()
	{
		if (!onePlayed || !ActiveTaps) {
			if ( Mode == eMode.Download ) {
				return;
			}
		}
		Destroy(this.gameObject);
	}
}
