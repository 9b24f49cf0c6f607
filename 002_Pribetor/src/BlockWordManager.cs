/*
 * Checks text against the blocked word list from the master data; Initialize must succeed before
 * Contains is called.
 */
using System.Linq;
using UnityEngine;

public class BlockWordManager
{
	private static BlockWordMaster blockWordMaster;

	public static bool Initialize()
	{
		blockWordMaster = AssetBundleResouces.GetBlockWordMaster();
		return blockWordMaster != null;
	}

	public static bool Contains(string word)
	{
		// Substring match: a blocked word "ab" matches "xaby".
		return blockWordMaster.BlockWordList.Any(x => word.Contains(x.Word));
	}
}
