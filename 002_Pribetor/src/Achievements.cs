/*
 * Drives the achievements popup. Start clears the detail texts and runs a coroutine that builds
 * the achievement icon atlas once, then shows the Avater group. Each tab press, and the first
 * display, clears the entries in achievementDispList and fills them again from AchievementManager
 * for one group, keeping only entries whose package the player has paid for. Tapping an entry
 * calls SetDetail, which fills the title and description and moves the shared selection frame onto
 * that entry. The back, cloud and help buttons play a sound effect before they act.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;


public class Achievements : MonoBehaviour 
{
	/// <summary>
	/// The package name is put into {0}; a package named Foo gives the atlas asset name
	/// Icon_Achievement_Foo.
	/// </summary>
	private const string ACIEVEMENT_ICON_FORMAT = "Icon_Achievement_{0}";
	[SerializeField]private GameObject content;
	[SerializeField]private Transform contentsParent;
	[SerializeField]private RectTransform contentsParentRect;
	[SerializeField]private List<Image> tabImageList;
	[SerializeField]private List<Text> tabTextList;
	[SerializeField]private Text title;
	[SerializeField]private Text description;
	[SerializeField]private GameObject frame;

	private AlletraCloud alletraCloud;

	/// <summary>
	/// Owns every entry instantiated for the current group, so ResetDisplayList can destroy them
	/// all before the next group is shown.
	/// </summary>
	private List<GameObject> achievementDispList = new List<GameObject>();

	void Start()
	{
		title.text = string.Empty;
		description.text = string.Empty;
		if (this.alletraCloud == null)
		{
			this.alletraCloud = SingletonMonoBehaviour<AlletraCloud>.Instance;
		}

		// The first group is only displayed at the end of IERoadIcon, after the icon atlas has
		// been cached.
		StartCoroutine(IERoadIcon());

	}

	IEnumerator IERoadIcon()
	{
		// The atlas is built only when it is not already in AtlasCache, so reopening the popup
		// skips all bundle loading.
		if (!AtlasCache.dictionary.ContainsKey(Global.achievementIconAtlasImage))
		{
			List<Sprite> sprites = new List<Sprite>();
			foreach (PackageMaster.Package package in PackageManager.GetRegionPurchasePackageList(true))
			{
				// Single-type packages with no parent are skipped, so no icon bundle is opened for
				// them.
				if (package.Type == PackageMaster.Package.eType.Single && package.ParentId == 0)
				{
					continue;
				}

				AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(Global.PackageAssetBundlePath(package.Id));
				// Yielding on each request loads the bundles one after another across frames
				// instead of blocking a single frame.
				yield return req;

				AssetBundle bundle = req.assetBundle;

				string atlasName = GetAchievementIconAtlasName(package.Id);

				AssetBundleRequest bundleReq = bundle.LoadAssetWithSubAssetsAsync<Sprite>(atlasName);
				yield return bundleReq;

				Sprite asset = bundleReq.asset as Sprite;
				if (asset != null)
				{
					sprites.Add(asset);
				}
				// The main asset and every sub-asset are both added, so all sprites sliced from
				// the atlas end up in the list.
				Object[] subAsset = bundleReq.allAssets;
				if (subAsset != null)
				{
					sprites.AddRange(subAsset.Select(c => c as Sprite));
				}
				
				// Unload(false) releases the bundle but keeps the sprites already loaded from it
				// alive for the cache.
				bundle.Unload(false);
			}
			
			// Sprites shared by all packages come from Resources and are merged into the same
			// cached atlas entry.
			Sprite[] sp = Resources.LoadAll<Sprite>(Global.achievementIconAtlasCommonImage);
			sprites.AddRange(sp);
			AtlasCache.SetAtlasByAssetBundle(Global.achievementIconAtlasImage, sprites.ToArray(), AtlasCache.eType.Achievement);
			
		}
		// Waits one frame after caching before the default Avater group is built.
		yield return null;
		InitializeAchievementByGroup(AchievementMaster.eGroup.Avater);
	}

	private string GetAchievementIconAtlasName(int packageId)
	{
		PackageMaster.Package p = PackageManager.GetPackage(packageId);
		return string.Format(ACIEVEMENT_ICON_FORMAT, p.PackageName);
	}

	/// <summary>
	/// Builds entries for one group. Album and Single rows are walked in runs: a new run starts
	/// each time the row's Level (Album) or SkinId (Single) differs from the previous run's value.
	/// Each run is checked once for purchase, and then AchievementManager returns the whole list
	/// for that run. Every other group is checked row by row. The first entry created is selected
	/// at once.
	/// </summary>
	private void DisplayAchievementByGroup(AchievementMaster.eGroup group)
	{
		List<AchievementMaster.AchievementConditionTable> ac = AchievementManager.GetGroupAchievementList(group);
		bool first = true;
		if (group == AchievementMaster.eGroup.Album || group == AchievementMaster.eGroup.Single)
		{
			if (group == AchievementMaster.eGroup.Album)
			{
				int packId = 0;
				PlayerData.eGameLevel nowLevel = PlayerData.eGameLevel.EXPERT;
				for (int i = 0; i < ac.Count; i++)
				{
					// Only a change of level starts a new run, so consecutive rows that share a
					// level cause a single lookup of the album list.
					if (nowLevel != ac[i].Level)
					{
						packId = ac[i].PackageId;
						nowLevel = ac[i].Level;

						// The run is shown only if its package was bought as a pack or as a single
						// purchase; otherwise all of its rows are left out.
						if (PurchaseManager.IsPaiedPack(packId) || PurchaseManager.IsPaied(packId, PurchaseMaster.Purchase.eType.Single))
						{
							List<AchievementMaster.AchievementConditionTable> conditionList = AchievementManager.GetAlbumAchievementList(packId, nowLevel, group);
							foreach (AchievementMaster.AchievementConditionTable cond in conditionList)
							{
								GameObject current = GameObject.Instantiate(content);
								current.transform.SetParent(contentsParent);
								current.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
								achievementDispList.Add(current);
								current.GetComponent<AchievementDetail>().SetSingleContent(cond.AchievementId, this.SetDetail);

								// first makes only the earliest entry created across all runs get
								// the frame and fill the title and description.
								if (first)
								{
									first = false;
									this.SetDetail(cond.AchievementId, current.transform);
								}
							}
						}
					}
				}
			}else
			{
				int skinId = 0;
				for (int i = 0; i < ac.Count; i++)
				{
					// Runs are keyed on SkinId, and the purchase check uses the package of the row
					// that starts the run.
					if (skinId != ac[i].SkinId)
					{
						skinId = ac[i].SkinId;
						if (PurchaseManager.IsPaiedPack(ac[i].PackageId) || PurchaseManager.IsPaied(ac[i].PackageId, PurchaseMaster.Purchase.eType.Single))
						{
							List<AchievementMaster.AchievementConditionTable> conditionList = AchievementManager.GetSingleAchievementList(skinId, group);
							foreach (AchievementMaster.AchievementConditionTable cond in conditionList)
							{ 
								GameObject current = GameObject.Instantiate(content);
								current.transform.SetParent(contentsParent);
								current.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
								achievementDispList.Add(current);
								current.GetComponent<AchievementDetail>().SetSingleContent(cond.AchievementId, this.SetDetail);

								if (first)
								{
									first = false;
									this.SetDetail(cond.AchievementId, current.transform);
								}
							}
						}
					}
				}
			}
		}else
		{
			for (int i = 0; i < ac.Count; i++)
			{
				// A PackageId of -1 shows the row without any purchase check; otherwise the same
				// pack or single purchase test applies.
				if(ac[i].PackageId == -1 || (PurchaseManager.IsPaiedPack(ac[i].PackageId)) || 
				   (PurchaseManager.IsPaied(ac[i].PackageId, PurchaseMaster.Purchase.eType.Single)))
				{
					GameObject current = GameObject.Instantiate(content);
					current.transform.SetParent(contentsParent);						
					current.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					achievementDispList.Add(current);
					current.GetComponent<AchievementDetail>().SetSingleContent(ac[i].AchievementId, this.SetDetail);
					
					if (first)
					{
						first = false;
						this.SetDetail(ac[i].AchievementId, current.transform);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Also the tap callback passed to each AchievementDetail; reparenting moves the single frame
	/// object from the previous selection to this one.
	/// </summary>
	private void SetDetail (int achievementId, Transform selectAchievement)
	{
		this.title.text = AchievementManager.GetTitle(achievementId);
		this.description.text = AchievementManager.GetDescription(achievementId);
		frame.transform.SetParent(selectAchievement);
		frame.transform.localPosition = new Vector3(1.0f, 1.0f);
		frame.transform.localScale = new Vector3(1.0f, 1.0f);
	}

	/// <summary>
	/// Takes the frame back from the entries, destroys them and empties achievementDispList, then
	/// scrolls the list back to the top.
	/// </summary>
	private void ResetDisplayList()
	{
		// The frame is taken back before the loop so that destroying the entry it sits under does
		// not destroy it too.
		frame.transform.SetParent(this.transform);
		for (int i = 0; i < achievementDispList.Count; i++)
		{
			GameObject.DestroyObject(achievementDispList[i]);
		}
		achievementDispList.Clear();
		// Only y is reset to 0, which returns the scroll content to the top and keeps its
		// horizontal position.
		this.contentsParentRect.anchoredPosition = new Vector2(contentsParentRect.anchoredPosition.x, 0 );
	}

	private void InitializeAchievementByGroup(AchievementMaster.eGroup group)
	{
		ResetDisplayList();
		DisplayAchievementByGroup(group);
	}

	public void SelectTab(int tabNum)
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		
		for (int i = 0; i < tabImageList.Count; i++)
		{
			this.tabImageList[i].enabled = false;
		}

		for (int i = 0; i < tabTextList.Count; i++)
		{
			this.tabTextList[i].enabled = false;
		}

		this.tabImageList[tabNum].enabled = true;
		this.tabTextList[tabNum].enabled = true;

		// The tab index is cast directly to eGroup, so tab 3 shows Album and tab 4 shows Other.
		InitializeAchievementByGroup((AchievementMaster.eGroup)tabNum);
	}
	
	public void OnBack()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
		PopupMenuLoader.CloseTopMenu();
	}

	public void OnCloud()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		alletraCloud.ShowAchievement();
	}
	
	public void OnHelp(int helpId)
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		// The help list popup is opened first, then the description for helpId is opened on top of
		// it from the HelpMaster asset in Resources.
		PopupMenuLoader.LoadOptionHelpListPopup(false, false);
		HelpMaster gameHelpTable = Resources.Load<HelpMaster>("Common/InternalMasterIntl/Popup/HelpMaster");
		
		PopupMenuLoader.LoadOptionHelpDescriptionPopup(gameHelpTable.GetHelp(helpId), false);
	}

}
