/*
 * A serializable purchase record for one package id, with the purchased flag starting false.
 */
using System;

/// <summary>パッケージの購入データ</summary>
[Serializable]
public class PurchasedPackage
{
	public PurchasedPackage(int packageId)
	{
		PackageId = packageId;
		// 念のため指定するようにしておく
		IsPurchased = false;
	}

	public int PackageId { get; private set; }

	public bool IsPurchased { get; set; }
}
