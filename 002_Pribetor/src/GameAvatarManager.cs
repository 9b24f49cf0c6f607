using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The enemy avatar of the game: the current skin's avatar, shown in the form of the stage that the clear gauge
/// has reached, from its first stage at 0% to its last at 100%.
/// </summary>
public class GameAvatarManager : SingletonMonoBehaviour<GameAvatarManager>
{
	[SerializeField]
	private Transform avatarParent;

	[System.Serializable]
	public class ResumeData
	{
		public int gameAvatarId;
	}

	private int gameAvatarId;
	private GameObject avatarObject;

	public void Initialize(int skinId)
	{
		SetGameAvatar(AvatarManager.GetGameAvatarIdBySkinId(skinId));
	}

	public void InGame()
	{
		avatarObject.GetComponent<AvatarAnimator>().Pause(false);
	}

	public void Pause()
	{
		avatarObject.GetComponent<AvatarAnimator>().Pause(true);
	}

	/// <summary>
	/// Changes the form when the percentage falls in another stage: with 3 stages, 0-49 shows the first, 50-99
	/// the second and 100 the last.
	/// </summary>
	public static void SetNextEnemyAvatar(int percent)
	{
		int avatarId = AvatarManager.GetGameAvatar(Instance.gameAvatarId).AvatarId;
		IList<GameAvatarMaster.GameAvatar> stages = AvatarManager.GetGameAvatarMaster().GetGameAvatarList(avatarId);
		int next = stages[percent * (stages.Count - 1) / 100].GameAvatarId;
		if (next != Instance.gameAvatarId)
		{
			Instance.SetGameAvatar(next);
		}
	}

	/// <summary>
	/// Played when a sweep of the time line has cleared squares.
	/// </summary>
	public static void PlayPurifiedEffect()
	{
		Instance.avatarObject.GetComponent<AvatarAnimator>().StartAnimation(AvatarAnimator.eState.Purified);
	}

	private void SetGameAvatar(int id)
	{
		gameAvatarId = id;
		if (avatarObject != null)
		{
			Destroy(avatarObject);
		}
		avatarObject = Instantiate(AssetBundlePackageResouces.Avatar.GetAvatarPrefab(id));
		avatarObject.transform.SetParent(avatarParent);
		avatarObject.transform.localPosition = Vector3.zero;
		avatarObject.transform.localScale = Vector3.one;
		avatarObject.GetComponent<AvatarAnimator>().StartAnimation(AvatarAnimator.eState.Idle);
	}

	public string Serialize()
	{
		ResumeData resumeData = new ResumeData();
		resumeData.gameAvatarId = gameAvatarId;
		return JsonUtility.ToJson(resumeData);
	}

	/// <summary>
	/// Shows the saved form again.
	/// </summary>
	public void Deserialize(string json)
	{
		ResumeData resumeData = new ResumeData();
		JsonUtility.FromJsonOverwrite(json, resumeData);
		SetGameAvatar(resumeData.gameAvatarId);
	}
}
