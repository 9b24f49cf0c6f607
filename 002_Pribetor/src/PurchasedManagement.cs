/*
 * Saved record marking one purchase id as bought; new entries start unbought.
 */
using UnityEngine;

[System.Serializable]
public class PurchasedManagement
{
	public PurchasedManagement(int purchaseId){
		PurchaseId = purchaseId;
		//初期値はOFF
		IsPurchased = false; 
	}

	public int PurchaseId {
		get; private set;
	}

	public bool IsPurchased{
		get; set;
	}
}
