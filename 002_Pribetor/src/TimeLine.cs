using System;
using UnityEngine;

public class TimeLine : MonoBehaviour
{
	[SerializeField]
	Grid grid;
	[SerializeField]
	int gridLineNum = -1;

	GameObject stopEffect;
	bool stopTimeLineFlag;
	bool isSkillFlag;
	private static event Action EvEndOneWave;
	private static event Action<int> EvGetDridNum;

	RectTransform timeLineRect;
	float skillTime;

	/// <summary>
	/// Gets the left position.
	/// </summary>
	/// <value>The left position.</value>
	float LeftPos { get { return grid.leftPos; } }
	/// <summary>
	/// The right bound stops one unit short of the grid edge.
	/// </summary>
	float RightPos { get { return grid.rightPos - grid.unitSize; } }

	public static void AddEvEndOneWave(Action callBack)
	{
		EvEndOneWave += callBack;
	}

	/// <summary>
	/// Adds the EvGetDridNum.
	/// </summary>
	/// <param name="callBack">Call back.</param>
	public static void AddEvGetDridNum(Action<int> callBack)
	{
		EvGetDridNum += callBack;
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		SetDefault();
		// Reset runs on every two-bar quantize, so the line restarts in time with the music.
		PlaySoundManager.AddQuantize2Bar(Reset);
	}

	/// <summary>
	/// Moves the line while in game.
	/// </summary>
	void FixedUpdate()
	{
		if (GameStateManager.IsInGame() && !stopTimeLineFlag) {
			Move();
		}
	}

	/// <summary>
	/// Sets the default.
	/// </summary>
	public void SetDefault()
	{
		timeLineRect = GetComponent<RectTransform>();
		ResetPos();
	}

	/// <summary>
	/// Resets the position.
	/// </summary>
	void ResetPos()
	{
		timeLineRect.anchoredPosition = new Vector2(LeftPos, timeLineRect.anchoredPosition.y);
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		// A pending stop skill freezes the line at this reset. The effect and timer start only
		// once, while stopEffect is null. After ResetSkillFlag, the next reset removes the effect
		// and resumes movement.
		if (isSkillFlag) {
			if (stopEffect == null) {
				stopEffect = EffectManager.PlayStopTimeLineEffect(transform);
				StartCoroutine(SkillStarter.ResetStopTimeLine(skillTime));
			}
			stopTimeLineFlag = true;
		} else {
			if (stopEffect != null) {
				Destroy(stopEffect);
				stopEffect = null;
			}
			stopTimeLineFlag = false;
		}
		// -1 makes column 0 fire as soon as the line reaches LeftPos.
		gridLineNum = -1;
		PlaySoundManager.ResetSe(SeType.eInGameId.scale);

		ResetPos();
	}

	public void StopTimeline(float time) {
		isSkillFlag = true;
		skillTime = time;
	}

	public void ResetSkillFlag()
	{
		isSkillFlag = false;
		skillTime = 0f;
	}
	/// <summary>
	/// Move this instance.
	/// </summary>
	void Move()
	{
		// The line moves two units per beat. At 120 BPM and 0.02 s per step, that is 2 × 120 ×
		// 0.02 / 60 = 0.08 units per step.
		timeLineRect.anchoredPosition3D += new Vector3(grid.unitSize*2 * PlaySoundManager.GetBpm() * Time.deltaTime / 60, 0f);

		// ライン数との比較
		if (timeLineRect.anchoredPosition3D.x >= LeftPos + grid.unitSize * (gridLineNum + 1)) {
			gridLineNum++;
			if (gridLineNum < grid.Width) {
				// Invoked without a null check, so a listener must be registered before play
				// starts.
				EvGetDridNum(gridLineNum);
			} else if (gridLineNum == grid.Width) {
				EvGetDridNum(gridLineNum);
				EvEndOneWave();
			}
		}
	}

	void OnDestroy()
	{
		// The events are static, so they are cleared here to drop handlers from a destroyed scene.
		EvEndOneWave = null;
		EvGetDridNum = null;
	}
}
