/*
 * Versioned asset holding every purchase entry; ImportCsv appends rows without checking for
 * duplicate ids.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PurchaseManager上で扱うマスタを定義
/// </summary>
public partial class PurchaseMaster: ScriptableObject
{
	[SerializeField]
	private int version;
	[SerializeField]
	private List<Purchase> purchaseList = new List<Purchase>();
	
	public int Version { get { return version; } }
	public List<Purchase> PurchaseList { get { return purchaseList; } }
	
	public void ImportCsv(Purchase purchase)
	{
		purchaseList.Add(purchase);
	}
}
