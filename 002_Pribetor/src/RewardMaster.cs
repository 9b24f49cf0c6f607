/*
 * A ScriptableObject table of rewards, each made of an id, a type and one integer parameter. Rows
 * are appended through ImportCsv, and callers look them up one at a time or as a list built from
 * ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RewardMaster : ScriptableObject
{

	public enum eRewardType
	{
		Lumi, //報酬は、ルミ獲得。Paramはルミの量
		Skin, //報酬は、スキン獲得。ParamはSkinのId
		Avatar, //報酬は、アバター。ParamはアバターのId

	}

	[System.Serializable]
	public class Reward
	{
		[SerializeField]private int id;
		[SerializeField]private eRewardType type;
		[Header("ルミなら個数、アバター、スキンならId"), SerializeField]private int param;
		
		public Reward(int _id, eRewardType _type, int _param)
		{
			id = _id;
			type = _type;
			param = _param;
			
		}
		
		public int Id
		{
			get{ return id;}
		}
		
		public eRewardType Type
		{
			get{ return type;}
		}
		
		public int Param
		{
			get{ return param;}
		}
		
	}

	[SerializeField]
	private List<Reward> rewardList = new List<Reward>();

	public List<Reward> RewardList
	{
		get{ return rewardList;}
	}

	public Reward GetReward(int rewardId)
	{
		// Returns the first reward with this id, or null when none matches.
		return RewardList.FirstOrDefault(r => r.Id == rewardId);
	}
	
	/// <summary>
	/// The result has one slot per requested id, in the same order; an id with no match gives a
	/// null slot, and a repeated id gives a repeated reward.
	/// </summary>
	public List<Reward> GetRewardListByIdList(List<int> idList)
	{
		List<Reward> temp = new List<Reward>();

		for (int i = 0; i < idList.Count; i++)
		{
			temp.Add(RewardList.FirstOrDefault(r => r.Id == idList[i]));
		}

		return temp;
	}

	/// <summary>
	/// Appends without checking ids, so a repeated id is shadowed by the earlier row in lookups.
	/// </summary>
	public void ImportCsv(Reward reward)
	{
		rewardList.Add(reward);
	}
}
