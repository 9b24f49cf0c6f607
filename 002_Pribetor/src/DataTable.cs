/*
 * Holds tuning values for versus and single play as inspector-editable fields on a singleton
 * component, plus lookups over them. Character HP comes from a per-character list with a fixed
 * fallback. Enemy characters are handed out in turn from an appearance list that wraps around.
 * Level rows are looked up by experience. The nested serializable classes give the skill-order
 * rows and level rows their inspector layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//ピークによるダメージ増加倍率、スコア計算　のデータテーブル
public class DataTable : SingletonMonoBehaviour<DataTable>
{

	//対戦制限時間
	public float VsLimitTime = 3 * 60;

	//キャラごとのHP
	[SerializeField]
	private List<float> charaMaxHpList = new List<float>() { 20000, 20000, 20000, 20000 };


	//シングルプレイの設定・・・・・・・・・・・・・・・・・

	public int ClearDefeatNum = 5;

	//プレイヤーが持つ体力・HP
	public float SinglePlayerMaxHp = 10000f;
	public float SinglePlayerHpRecovery = 2000f;

	//レベルアップ時に回復するHPの量
	public float SinglePlayerLevelMaxHp = 100f;

	//レベルアップ時に増加するスコアの量
	public float SinglePlayerLevelScore = 100f;

	//倒したときにプレイヤーがもらえる経験値
	public int SinglePlayerScoreExp = 100;

	//最初の敵データの初期値
	public float SingleEnemyMaxHp = 10000f;

	//最初の敵の強さ
	public float SingleEnemyFirstMaxHp = 3000f;

	//尚且つ足される値
	public float SingleEnemyMaxHpPlus = 1000f;
	public float SingleEnemyAttackMagnification = 10f;

	public int SingleEnemyAttackBaseScore = 40;
	public int SingleEnemyAttackMaxRange = 17;
	public int SingleEnemyCanNotAttackRange = 4;
	public int SingleEnemyAttackMinRange;

	///////////////////////////////////////////////////////////
	//シングルプレイで使用する

	//敵キャラ
	[SerializeField]
	private List<int> singleEnemyCharaAppearList = new List<int>() { 0, 1, 2, 3 };
	/// <summary>
	/// Position in singleEnemyCharaAppearList of the next enemy to hand out. GetNextCharaId
	/// advances it and wraps it around.
	/// </summary>
	private int	nextEnemyCharaId = 0;


	//ピーク減少までの待機時間
	public float DamageGageDelayTime = 1f;

	//ピークが減少するときのスピード
	public float DamageGageMoveSpeed = 2f;


	//キャラの技選択番号
	public List<CharaSkillOrderClass> CharaSkillOrderList = new List<CharaSkillOrderClass>()
	{
		new CharaSkillOrderClass()
		{
			orderList = new List<int>() {0, 1, 2}
		}
		,

		new CharaSkillOrderClass()
		{
			orderList = new List<int>() {3, 4, 5}
		}
		,
		new CharaSkillOrderClass()
		{
			orderList = new List<int>() {6, 7, 8}
		}
		,
		new CharaSkillOrderClass()
		{
			orderList = new List<int>() {9, 10, 11}
		}
	};


	//キャラのレベルテーブル
	public List<CharaLevelTable> CharaLevelTableList = new List<CharaLevelTable>()
	{
		new CharaLevelTable()
		{
			Level = 1,
			NextLevel = 2,
			NextLevelExp = 10,
		},

		new CharaLevelTable()
		{
			Level = 2,
			NextLevel = 3,
			NextLevelExp = 20,
		},

		new CharaLevelTable()
		{
			Level = 3,
			NextLevel = 4,
			NextLevelExp = 30,
		},

		new CharaLevelTable()
		{
			Level = 4,
			NextLevel = 5,
			NextLevelExp = 40,
		},

		new CharaLevelTable()
		{
			Level = 5,
			NextLevel = 6,
			NextLevelExp = 50,
		},

		new CharaLevelTable()
		{
			Level = 6,
			NextLevel = 7,
			NextLevelExp = 60,
		},

		new CharaLevelTable()
		{
			Level = 7,
			NextLevel = 8,
			NextLevelExp = 70,
		},

		new CharaLevelTable()
		{
			Level = 8,
			NextLevel = 9,
			NextLevelExp = 80,
		},

		new CharaLevelTable()
		{
			Level = 9,
			NextLevel = 10,
			NextLevelExp = 90,
		},
	};

	[Serializable]
	public class CharaSkillOrderClass
	{
		//0~2が行動番号1 初期行動番号
		//3~5が行動番号2
		//6~8が行動番号3
		//9~があとのスキルのすべて
		public List<int> orderList;
	}



	[Serializable]
	public class CharaLevelTable
	{
		//レベル

		public int Level = 0;
		//次に必要な経験値
		public int NextLevelExp = 0;


		//次のレベル
		public int NextLevel = 1;
	}


	public float GetCharaMaxHp(int charaId)
	{
		// Ids at or beyond the list length get 20000, the same value as each default entry.
		if (charaMaxHpList.Count <= charaId)
		{
			return 20000;
		}

		return charaMaxHpList[charaId];
	}



	/// <summary>
	/// 次の敵キャラクターのIDを返します
	/// </summary>
	/// <returns></returns>
	public int GetNextCharaId()
	{
		int appearListPos = 0;

		// Once the position has run past the end, it restarts: position 0 is used and the next
		// call continues at 1. With four entries, the positions go 0,1,2,3,0,1,2,3 and so on. The
		// list must not be empty, because position 0 is always read.
		if(singleEnemyCharaAppearList.Count <= nextEnemyCharaId)
		{
			appearListPos = 0;
			nextEnemyCharaId = 1;
		}
		else
		{
			appearListPos = nextEnemyCharaId;
			nextEnemyCharaId++;
		}


		return singleEnemyCharaAppearList[appearListPos];
	}

	//指定した経験値から、
	//該当するレベルテーブルを検索して返す
	public CharaLevelTable GetCharaLevelTable(int exp)
	{
		// Returns the first row whose NextLevelExp exceeds exp, so the rows must be in ascending
		// order. For example, exp 25 gives the Level 3 row (30 > 25), while exp 90 or more matches
		// no row and returns null.
		return CharaLevelTableList.Find(x => x.NextLevelExp > exp);
	}

	//最初の時点のレベルテーブルを取得
	public CharaLevelTable GetCharaMinLevelTable()
	{
		// Find with an always-true predicate returns the first row, or null when the list is
		// empty.
		return CharaLevelTableList.Find(x => true);
	}

	//最後のレベルテーブルを返却する
	public CharaLevelTable GetCharaMaxLevelTable()
	{
		// FindLast with an always-true predicate returns the last row, or null when the list is
		// empty.
		return CharaLevelTableList.FindLast(x => true);
	}
}
