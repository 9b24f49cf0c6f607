/*
 * One skill slot's button, which cycles between charging, ready and active. SkillButtonGroup sets
 * its id, charge time and sprites and then shows it. While the game is in the InGame state, Update
 * adds frame time to getSkillTime and fills onImage toward skillCharge. When the charge is
 * reached, SetSkillButton makes the button clickable and raises the filled-charge event. A click
 * runs the skill, counts its use, raises the click event and drains onImage over the skill's
 * EffectTime. ResetSkillButton then restarts charging from zero. SkillButtonGroup saves
 * getSkillTime so play can resume.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SkillButton : MonoBehaviour {

	/// <summary>
	/// Seconds of charge gathered; set to skillCharge when ready and to 0 when used.
	/// </summary>
	public float getSkillTime { get; private set; }

	private int skillId;

	private float skillCharge;

	private Button button;

	/// <summary>
	/// Seconds elapsed since the skill was activated; reset to 0 when the effect ends.
	/// </summary>
	private float useSkillTime;

	[SerializeField]
	private Image onImage;

	[SerializeField]
	private Image offImage;

	[Serializable]
	public class EvSkillButtonFilledCharge : UnityEvent<int>{ }
	[SerializeField,Header("スキル充填完了コールバック設定")]
	private EvSkillButtonFilledCharge evNotifyFilledChargeSkill;

	[Serializable]
	public class EvSkillButtonClicked : UnityEvent<int>{ }
	[SerializeField,Header("スキルボタンクリックコールバック設定")]
	private EvSkillButtonClicked evOnClick;

	/// <summary>
	/// Charging runs only when shown, not ready and not active; the three flags encode that.
	/// </summary>
	private bool showFlag;
	private bool canUseFlag;
	private bool skillUseFlag;

    private float skillTime;

	/// <summary>
	/// Stays true until SetSkillButtonProperty assigns a skill, and an empty button never charges.
	/// </summary>
	private bool isEmpty = true;
	public bool IsEmpty{
		get{ return this.isEmpty; }
	}

	void Awake()
	{
		// Starts hidden and empty until SkillButtonGroup configures and shows it.
		this.Show(false);
		this.button = GetComponent<Button>();
		this.button.onClick.AddListener(OnClick);
		onImage.fillAmount = 0f;
	}

	void Update()
	{
		if(GameStateManager.IsInGame())
		{
			CountDownSkillTime();
			DecreaseSkillTime();
		}
	}

	/// <summary>
	/// スキル再利用までの時間を記録
	/// </summary>
	/// <param name="charge">再利用までの時間</param>
	public void SetCountDownNumber(float charge)
	{

		this.getSkillTime = charge;
		// The fill is the charge fraction, so 5 seconds into a 20-second charge gives 0.25.
		onImage.fillAmount = charge / this.skillCharge;
	}

	public void SetSkillButtonProperty(int skillId,float chargeTime)
	{
		this.isEmpty = false;
		this.skillId = skillId;
		this.skillCharge = chargeTime;
	}
	public void SetImage(Sprite onSprite,Sprite offSprite)
	{

		onImage.sprite = onSprite;
		offImage.sprite = offSprite;

	}

	public void ResetSkillButton()
	{
		this.getSkillTime = 0f;
		this.onImage.fillAmount = 0f;
		this.canUseFlag = false;
		this.skillUseFlag = false;
		this.SetButtonInteractable(false);
	}

	public void SetSkillButton()
	{
		this.onImage.fillAmount = 1f;
		this.SetButtonInteractable(true);
		// Listeners run before canUseFlag and getSkillTime are updated.
		this.evNotifyFilledChargeSkill.Invoke(this.skillId);
		this.canUseFlag = true;
		this.getSkillTime = this.skillCharge;
	}

	private void SetButtonInteractable(bool interactable)
	{
		this.button.interactable = interactable;
	}

	public void Show(bool isShow)
	{
		this.showFlag = isShow;
		this.gameObject.SetActive(isShow);

	}

	/// <summary>
	/// スキルボタンをクリックしたとき
	/// ゲージを減らしていく
	/// 各スキルクラスを起動
	/// </summary>
	public void OnClick()
	{
		SkillMaster.Skill skill = SkillManager.GetSkill(this.skillId);
		skillTime = skill.EffectTime;
		this.skillUseFlag = true;
		this.canUseFlag = false;
		this.getSkillTime = 0f;
		this.SetButtonInteractable(false);

		SkillStarter.RunSkill(skillId);
		GameInfomationManager.CountUpUsedSkill(skillId);
		this.evOnClick.Invoke(this.skillId);

	}

	/// <summary>
	/// スキルを充填するのにかかる時間
	/// スキルクラス起動時は機能しない
	/// </summary>
	private void CountDownSkillTime()
	{
		// The charge stops while the skill is ready or its effect is running.
		if(!this.showFlag || this.canUseFlag || skillUseFlag)
		{
			return;
		}
		if(this.IsEmpty)
		{
			return;
		}
		this.getSkillTime += Time.deltaTime;
		// Nothing is shown or checked until more than 0.1 seconds have accumulated. With
		// skillCharge 10, reaching 10.02 leaves -0.02 remaining, so the button becomes ready.
		if(this.getSkillTime > 0.1f)
		{
			float remainingTime = this.skillCharge - this.getSkillTime;
			this.SetCountDownNumber(this.getSkillTime);
			if (remainingTime <= 0f)
			{
				this.SetSkillButton();
			}
		}
	}

	/// <summary>
	/// スキルの効果が続く時間
	/// </summary>
	private void DecreaseSkillTime()
	{
		if(!this.skillUseFlag)
		{
			return;
		}

		this.useSkillTime += Time.deltaTime;
		


		// Once the effect time is used up, the button goes back to charging from zero.
		if(this.skillTime <= this.useSkillTime)
		{
			this.useSkillTime = 0f;
			this.ResetSkillButton();
		}
		else
		{
			// The fill drains with the remaining effect time, so an EffectTime of 4 with 1 second
			// used gives 0.75.
			onImage.fillAmount = (this.skillTime - this.useSkillTime) / this.skillTime;
		}
	}
}
