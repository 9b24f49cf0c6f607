/*
 * Shows the current skin's prefab as a child of this object and plays a transition effect that
 * swaps skins at the next sequence start. SetSkin loads skin data, replaces the previous skin
 * instance and hands the new one to PlaySoundManager. PlayTransition registers ChangeSkin as a
 * sequence-start callback. ChangeSkin clears the transition state, asks GameManager to change skin
 * and save, then unregisters itself so it runs once per transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackGround : MonoBehaviour
{

	[SerializeField]
	private SkinMaster.Skin skinData;

	private GameObject skinPrehab;
	private GameObject transition;

	private Animator transitionAimator;
	private float transitionTime;

	int animHash;

	public void Initialize(int skinId)
	{
		SetSkin(skinId);
	}

	public void SetSkin(int id)
	{
		skinData = SkinManager.GetSkin(id);
		InstantiateSkin();
		SetSkinPrehab();
	}

	public void InstantiateSkin()
	{
		// Only one skin instance is kept, so the old one is destroyed before the new one is made.
		if (skinPrehab != null)
		{
			Destroy(skinPrehab);
			skinPrehab = null;
		}
		var prefab = AssetBundlePackageResouces.Skin.GetSkinPrefab(skinData.Id);
		GameObject o = Instantiate(prefab);
		o.transform.SetParent(transform);
		o.transform.localScale = new Vector3(1f, 1f, 1f);
		RectTransform rect = o.GetComponent<RectTransform>();
		rect.anchoredPosition3D = Vector3.zero;

		skinPrehab = o;
	}

	public void SetSkinPrehab()
	{
		PlaySoundManager.SetBgSkin(skinPrehab);
	}

	public void PlayTransition()
	{
		transition = Instantiate(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.TransitionEffect);
		transition.transform.SetParent(transform);
		transition.transform.localScale = new Vector3(1f, 1f, 1f);
		transition.transform.localPosition = new Vector3(1f, 1f, 1f);
		transitionAimator = transition.GetComponent<Animator>();
		// Animation speed follows the tempo, with 120 BPM as normal speed, so 150 BPM plays at
		// 1.25.
		transitionAimator.speed = (float)PlaySoundManager.GetBpm() / 120f;

		PlaySoundManager.AddSequenceStart(ChangeSkin);
	}

	public void PauseTransition(bool isPause)
	{
		if (transition == null) { return; }
		if (isPause)
		{
			transitionAimator.Stop();
			// The state hash and normalized time are saved so that resuming can restart from the
			// same point.
			animHash = transitionAimator.GetCurrentAnimatorStateInfo(0).fullPathHash;
			transitionTime = transitionAimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
		}
		else
		{
			// Turning the animator off and on resets it before Play jumps back to the saved state
			// and time.
			transitionAimator.enabled = false;
			transitionAimator.enabled = true;
			transitionAimator.Play(animHash, 0, transitionTime);
		}
	}

	public void ChangeSkin()
	{
		if (null != transition) { Destroy(transition);}
		transition = null;
		transitionAimator = null;
		animHash = 0;
		transitionTime = 0f;
		SingletonMonoBehaviour<GameManager>.Instance.ChangeSkin();
		SingletonMonoBehaviour<GameManager>.Instance.Serialize();
		PlaySoundManager.RemoveSequenceStart(ChangeSkin);
	}

}
