/*
 * Holds the blocked word entries as serialized master data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 登録無効ワードのマスタ
/// </summary>
public class BlockWordMaster : ScriptableObject
{
	[SerializeField]
	private List<BlockWord> blockWordList = new List<BlockWord>();

	public List<BlockWord> BlockWordList{ get { return blockWordList; } }

	public void ImportCsv(BlockWord blockWord)
	{
		// Appends one entry without checking for duplicate ids or words.
		blockWordList.Add(blockWord);
	}

	[Serializable]
	public class BlockWord{
		/// <summary>
		/// ブロックワードID
		/// </summary>
		[SerializeField]
		private int wordId;
		/// <summary>
		/// 無効ワード
		/// </summary>
		[SerializeField]
		private string word;

		public BlockWord(int _wordId, string _word){
			this.wordId = _wordId;
			this.word = _word;
		}

		public int WordId{ get { return wordId; } }
		public string Word{ get { return word; } }
	}
}
