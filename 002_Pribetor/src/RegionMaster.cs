/*
 * Defines the region master asset: a ScriptableObject with a version and a list of regions that
 * ImportCsv appends to. Each region carries an id, a name and a list of package ids.
 * PackageManager.SetRegionInfo marks as shown every package whose id appears in the player's
 * region list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RegionMaster : ScriptableObject
{
	/// <summary>バージョンNo</summary>
	[SerializeField]
	private int version;
	public int Version { get { return version; } }

	/// <summary>情報群</summary>
	[SerializeField]
	private List<Region> regionList = new List<Region>();
	public List<Region> RegionList { get { return regionList; } }

	public void ImportCsv(Region region)
	{
		// There is no duplicate check, and RegionManager lookups return the first region with a
		// given id.
		regionList.Add(region);
	}

	[Serializable]
	public class Region
	{
		[SerializeField]
		private int regionId;
		public int RegionId { get { return regionId; } }

		[SerializeField]
		private string regionName;
		public string RegionName { get { return regionName; } }

		[SerializeField]
		private List<int> packageIdList;
		public List<int> PackageIdList { get { return packageIdList; } }

		/// <summary>初期化</summary>
		/// <param name="regionId">地域ID</param>
		/// <param name="regionName">地域名</param>
		/// <param name="_packageIdList">制限対象のパッケージIDリスト</param>
		public Region(int regionId, string regionName, List<int> _packageIdList)
		{
			this.regionId = regionId;
			this.regionName = regionName;
			// The list is kept by reference, and SetRegionInfo matches package ids against it with
			// Contains.
			this.packageIdList = _packageIdList;
		}
	}
}
