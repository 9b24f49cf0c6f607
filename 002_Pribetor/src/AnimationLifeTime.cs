/*
 * Destroys its GameObject after the length of the current Animator state on layer 0, or after the
 * length of the legacy Animation's default clip (looking in children when the object has none);
 * SetActiveFalse only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class AnimationLifeTime : MonoBehaviour {

	public void DestroyObjectByAnimationTime() {
        AnimatorStateInfo currentState = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        float time = currentState.length;
        Destroy(this.gameObject, time);
    }

	public void DestroyObjectByAnimationClipTime() {
		Animation anim = GetComponent<Animation>();
		if (anim == null) {
			anim = this.GetComponentInChildren<Animation>();
		}
		AnimationClip animClip = anim.clip;
		float time = animClip.length;
		Destroy(this.gameObject, time);
	}

	public void SetActiveFalse() {
		this.gameObject.SetActive(false);
	}

}
