/*
 * Stores skin settings as a Unity asset. ImportCsv appends rows, and SkinManager.GetSkinDetail
 * finds one by SkinDetailId with First, so an id that is absent throws. SkinMaster.Skin refers to
 * these rows by id, one per game level, and through its single-skin list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinDetailMaster : ScriptableObject
{
	[SerializeField]
	private List<SkinDetail> skinDetailList = new List<SkinDetail>();
	public List<SkinDetail> SkinDetailList { get { return skinDetailList; } }

	public void ImportCsv(SkinDetail skinDetail)
	{
		skinDetailList.Add(skinDetail);
	}

	[System.Serializable]
	public class SkinDetail
	{
		[SerializeField]
		private int skinDetailId;
		[SerializeField]
		private int roundFrom;
		/// <summary>
		/// GameSkinManager.NextSkin reads RoundTo outside album mode. A value of 99 keeps the
		/// current detail; otherwise, once the round number reaches RoundTo, play moves to the next
		/// id in the single-skin detail list.
		/// </summary>
		[SerializeField]
		private int roundTo;
		[SerializeField]
		private int nextSkinId;
		[SerializeField]
		private float waitFrame;
		[SerializeField]
		private float fallFrame;
		[SerializeField]
		private int specialTiming;
		[SerializeField]
		private int chainRate;
		/// <summary>
		/// The constructor stores the caller's list reference itself, so later changes the caller
		/// makes to that list show through SequenceClearNumList.
		/// </summary>
		[SerializeField]
		private List<int> sequenceClearNumList = new List<int>();
		[SerializeField]
		private int version;

		public SkinDetail(
			int skinDetailId,
			int roundFrom,
			int roundTo,
			int nextSkinId,
			float waitFrame,
			float fallFrame,
			int specialTiming,
			int chainRate,
			List<int> sequenceClearNumList,
			int version
		)
		{
			this.skinDetailId = skinDetailId;
			this.roundFrom = roundFrom;
			this.roundTo = roundTo;
			this.nextSkinId = nextSkinId;
			this.waitFrame = waitFrame;
			this.fallFrame = fallFrame;
			this.specialTiming = specialTiming;
			this.chainRate = chainRate;
			this.sequenceClearNumList = sequenceClearNumList;
			this.version = version;
		}

		public int SkinDetailId { get { return skinDetailId; } }
		public int RoundFrom { get { return roundFrom; } }
		public int RoundTo { get { return roundTo; } }
		public int NextSkinId { get { return nextSkinId; } }
		public float WaitFrame { get { return waitFrame; } }
		public float FallFrame { get { return fallFrame; } }
		public int SpecialTiming { get { return specialTiming; } }
		public int ChainRate { get { return chainRate; } }
		public List<int> SequenceClearNumList { get { return sequenceClearNumList; } }
		public int Version { get { return version; } }
	}
}
