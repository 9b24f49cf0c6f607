/*
 * Runs fever mode: Update starts it once PlayInfo.TempSquareNum reaches 20, counts feverTimer up
 * to feverDuration while the gauge drains, then ends it. The static feverFlag is shared state;
 * GameEvent reads it and stops feeding TempSquareNum while it is set. EndFever resets
 * TempSquareNum so the threshold check does not start fever again on the next frame.
 * DisplayFeverGage fills the gauge while charging, and DisplayReduceFeverGage empties it during
 * fever.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fever : MonoBehaviour
{
	public static bool feverFlag;
	[SerializeField]private RawImage bgMask;
	[SerializeField]private Grid grid;
	[SerializeField]private Transform charaTransform;
	[SerializeField]private GameObject feverCutIn;
	[SerializeField]private GameObject enemyFeverObjct;
	private GameObject charaEffect;
	private GameObject[] gridEffects;
	[SerializeField]private Sprite feverGageSpriteBlue;
	[SerializeField]private Sprite feverGageSpriteRed;
	public float feverTimer;
	public float feverDuration;
	private int feverSquareNum = 20;
	[SerializeField]private Image[] feverGage = new Image[2];
	[SerializeField]private Image[] feverGageTop = new Image[2];

	private void Update()
	{
		if(!feverFlag && PlayInfo.TempSquareNum >= feverSquareNum)
		{
			StartFever();
		}

		if(gridEffects != null)
		{
			foreach(GameObject gridEffect in gridEffects)
			{
				if(gridEffect == null)
					continue;

				Transform effectTransform = gridEffect.transform;
				effectTransform.localPosition = new Vector3(effectTransform.localPosition.x, effectTransform.localPosition.z);
				// Effects that rise to y 160 jump back to -140, so they scroll in a loop.
				if(effectTransform.localPosition.y >= 160f)
				{
					effectTransform.localPosition = new Vector3(effectTransform.localPosition.x, -140f, effectTransform.localPosition.z);
				}
			}
		}

		if(feverFlag)
		{
			feverTimer += Time.deltaTime;
			// With feverDuration 10 and feverTimer 4, the gauge is drawn at 6 of 10 remaining;
			// once the timer passes 10, the fever ends.
			if(feverTimer <= feverDuration)
			{
				DisplayReduceFeverGage(feverDuration, feverDuration - feverTimer);
			}
			else
			{
				EndFever();
			}
		}
	}

	public void StartFever()
	{
		feverTimer = 0f;
		feverFlag = true;
		StartBackGroundEffect();
		StartGridEffect();
		StartCharaEffect();
	}

	private void StartBackGroundEffect()
	{
		bgMask.enabled = true;
	}

	private void StartGridEffect()
	{
		gridEffects = new GameObject[12];
	}

	private void StartCharaEffect()
	{
	}

	private void StartCutIn()
	{
		feverCutIn.SetActive(true);
		StartCoroutine(EndFeverCutin());
	}

	public void EndFever()
	{
		PlayInfo.ResetTempSquareNum();
		feverFlag = false;
		EndBackGroundEffect();
		EndGridEffect();
		EndCharaEffect();
	}

	private void EndBackGroundEffect()
	{
		bgMask.enabled = false;
	}

	private void EndGridEffect()
	{
		if(gridEffects != null)
		{
			foreach(GameObject gridEffect in gridEffects)
			{
				Destroy(gridEffect);
			}
			gridEffects = null;
		}
	}

	private void EndCharaEffect()
	{
		Destroy(charaEffect);
	}

	public IEnumerator EndFeverCutin()
	{
		yield return new WaitForSeconds(1f);
		feverCutIn.SetActive(false);
	}

	public void DisplayFeverGage(int nowGage, int gageMax)
	{
		float rate = (float)nowGage / (float)gageMax;

		foreach(Image gage in feverGage)
		{
			gage.fillAmount = rate;
			Animator animator = gage.gameObject.GetComponent<Animator>();
			// The Chargebool flag latches the charge look: the blue sprite, the Charge trigger and
			// the shown gauge top are applied only on the first call after a drain, and
			// DisplayReduceFeverGage clears the flag again.
			if(!animator.GetBool("Chargebool"))
			{
				gage.sprite = feverGageSpriteBlue;
				animator.SetTrigger("Charge");
				animator.SetBool("Chargebool", true);
				foreach(Image gageTop in feverGageTop)
				{
					if(!gageTop.enabled)
						gageTop.enabled = true;
				}
			}
			animator.SetFloat("ChargePoint", rate);
		}

		foreach(Image gageTop in feverGageTop)
		{
			// The top marker sits at height × rate: 10 of 20 gives 0.5 × 725 = 362.5, or 355 when
			// the device model contains iPad.
			float height = SystemInfo.deviceModel.Contains("iPad") ? 710f : 725f;
			gageTop.rectTransform.localPosition = new Vector3(gageTop.rectTransform.localPosition.x, height * rate);
		}
	}

	/// <summary>
	/// Takes the maximum first, the reverse of DisplayFeverGage; the marker height is 310 × rate,
	/// so 0.6 gives 186.
	/// </summary>
	public void DisplayReduceFeverGage(float gageMax, float nowGage)
	{
		float rate = nowGage / gageMax;

		foreach(Image gage in feverGage)
		{
			gage.fillAmount = rate;
			Animator animator = gage.gameObject.GetComponent<Animator>();
			if(animator.GetBool("Chargebool"))
			{
				gage.sprite = feverGageSpriteRed;
				animator.SetTrigger("FeverDown");
				animator.SetBool("Chargebool", false);
				foreach(Image gageTop in feverGageTop)
				{
					if(gageTop.enabled)
						gageTop.enabled = false;
				}
			}
		}

		foreach(Image gageTop in feverGageTop)
		{
			gageTop.rectTransform.localPosition = new Vector3(gageTop.rectTransform.localPosition.x, 310f * rate);
		}
	}

	public void DisplayEnemyFever(bool isDisplay)
	{
		enemyFeverObjct.SetActive(isDisplay);
	}
}
