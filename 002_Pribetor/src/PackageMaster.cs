/*
 * Defines the package master asset: a Unity ScriptableObject holding a version number and a
 * serialized list of package records, which ImportCsv appends to one at a time. Each record
 * exposes read-only properties over serialized fields. It also carries one runtime flag,
 * isShowByRegion, which is not saved with the asset and so starts false after each load.
 * PackageManager.SetRegionInfo sets that flag to mark the packages shown for the player's region.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PackageMaster : ScriptableObject
{
	/// <summary>バージョンNo</summary>
	[SerializeField]
	private int version;
	public int Version { get { return version; } }

	/// <summary>情報群</summary>
	[SerializeField]
	private List<Package> packageList = new List<Package>();
	public List<Package> PackageList { get { return packageList; } }

	/// <summary>
	/// Appends without checking for an existing id, so importing the same row twice leaves two
	/// records, and PackageManager's id lookups return the first one.
	/// </summary>
	public void ImportCsv(Package package)
	{
		packageList.Add(package);
	}

	[Serializable]
	public class Package
	{
		/// <summary>
		/// Stored from the constructor's int: 0 is None, 1 is Album and 2 is Single.
		/// </summary>
		public enum eType
		{
			None,
			Album,
			Single
		}

		[SerializeField]
		private int id;
		public int Id { get { return id; } }

		[SerializeField]
		private int version;
		public int Version { get { return version; } }

		[SerializeField]
		private string packageName;
		public string PackageName { get { return packageName; } }

		/// <summary>表示する名前</summary>
		[SerializeField]
		private string displayName;
		public string DisplayName { get { return displayName; } }

		/// <summary>初期から無料で利用可能か？</summary>
		[SerializeField]
		private bool builtIn;
		public bool BuiltIn { get { return builtIn; } }

		/// <summary>パッケージタイプ？</summary>
		[SerializeField]
		private PackageMaster.Package.eType type;
		public PackageMaster.Package.eType Type { get { return type; } }

		/// <summary>親のID(0の場合はない)</summary>
		[SerializeField]
		private int parentId;
		/// <summary>
		/// PackageManager treats a Single with ParentId 0 as a parent whose skins come from the
		/// visible packages whose ParentId equals its id.
		/// </summary>
		public int ParentId { get { return parentId; } }

		/// <summary>順番</summary>
		[SerializeField]
		private int order;
		public int Order { get { return order; } }

		/// <summary>使用サウンド</summary>
		[SerializeField]
		private int soundId;
		public int SoundId { get { return soundId; } }

		/// <summary>Queport内で使用するクエID</summary>
		[SerializeField]
		private int mainQueId;
		public int MainQueId { get { return mainQueId; } }

		/// <summary>イージー用スキンIDリスト</summary>
		[SerializeField]
		private List<int> easySkinIdList;
		public List<int> EasySkinIdList { get { return easySkinIdList; } }

		/// <summary>ノーマル用スキンIDリスト</summary>
		[SerializeField]
		private List<int> normalSkinIdList;
		public List<int> NormalSkinIdList { get { return normalSkinIdList; } }

		/// <summary>ハード用スキンIDリスト</summary>
		[SerializeField]
		private List<int> hardSkinIdList;
		/// <summary>
		/// PackageManager uses this list for HARD, ENDLESS and any other level. It also uses it to
		/// find the package that holds a skin and to derive stage numbers.
		/// </summary>
		public List<int> HardSkinIdList { get { return hardSkinIdList; } }

		/// <summary>アバターリスト</summary>
		[SerializeField]
		private List<int> avatarIdList;
		public List<int> AvatarIdList { get { return avatarIdList; } }

		/// <summary>説明文ローカライズID</summary>
		[SerializeField]
		private string descriptionLocalizeId;
		/// <summary>
		/// Looks up the localized text on every access instead of caching it.
		/// </summary>
		public string DescriptionLocalizeText { get { return LocalizeManager.Text(descriptionLocalizeId); } }

		/// <summary>現在の地域で表示する対象かチェックする</summary>
		[NonSerialized]
		public bool isShowByRegion;

		public Package(int _packageId, string _packageName, string _displayName, int _version, bool _builtIn, int _type, int _parentId, int _order, int _soundId,
			int _mainQueId, List<int> _easySkinIdList, List<int> _normalSkinIdList, List<int> _hardSkinIdList, List<int> _avatarIdList, string _descriptionLocalizeId)
		{
			this.id = _packageId;
			this.packageName = _packageName;
			this.displayName = _displayName;
			this.version = _version;
			this.builtIn = _builtIn;
			// The int is cast without a range check: 2 becomes Single, and a value such as 5 is
			// kept as an undefined eType that GetPackgaeAllSkinId answers with an empty list.
			this.type = (eType)_type;
			this.parentId = _parentId;
			this.order = _order;
			this.soundId = _soundId;
			this.mainQueId = _mainQueId;
			// The lists are stored by reference, so later changes to the caller's lists show
			// through the package.
			this.easySkinIdList = _easySkinIdList;
			this.normalSkinIdList = _normalSkinIdList;
			this.hardSkinIdList = _hardSkinIdList;
			this.avatarIdList = _avatarIdList;
			this.descriptionLocalizeId = _descriptionLocalizeId;
		}
	}
}
