/*
 * On Start, finds a ParticleSystem on the object or its children and destroys the object once that
 * system's duration has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EffectParticleLifeTime : MonoBehaviour {
	[SerializeField] float lifeTime = 1.0f;
	void Start () {
		ParticleSystem ps = this.GetComponent<ParticleSystem>();
		if (ps == null) {
			ps = this.GetComponentInChildren<ParticleSystem>();
		}
		lifeTime = ps.duration;					// エフェクトが消えるまでの時間
		Destroy(this.gameObject, lifeTime);
	}
}
