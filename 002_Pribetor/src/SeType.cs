/// <summary>
/// Cue ids of the SE banks, passed to LuminesSe as int. Where the bank catalogue of part 001
/// (CriAtomAcfInfo) names the same cue, the id is the one its table gives; the other cues follow
/// after the catalogue's ids.
/// </summary>
public static class SeType
{
	/// <summary>Bank "OutGameSE": select_neg 0, select_pos 1.</summary>
	public enum eOutGameId
	{
		Negative = 0,
		Positive = 1,
		PlayStart,
		Title,
		LevelUp,
		Ok,
		Congratulation,
		RewardGet,
		Easy,
		Normal,
		Hard,
		Endless,
		WelCome,
	}

	/// <summary>
	/// The stage SE banks (catalogue banks 13 to 17, the ones that hold "scale" and "skill_set").
	/// sp1 is "sp_chain", played with the chain effect.
	/// </summary>
	public enum eInGameId
	{
		lr = 0,
		rot = 1,
		on = 2,
		dec = 3,
		fall = 4,
		scale = 5,
		bonus = 6,
		sp1 = 50,
		skillSet = 61,
		sp2,
		combo1,
		combo2,
		combo3,
		clear,
		gameOver,
		avatar1,
		avatar2,
		lvup,
	}
}
