/*
 * Drives the shared menu header and footer. Each button plays the positive sound effect, then
 * opens a popup or changes scene. Start caches the avatar masters and then calls the static
 * Refresh. Refresh fills in the player name and the selected avatar's sprite, and shows or hides
 * the footer and header from the static flags. Refresh relies on the cached avatarMaster, so it
 * needs Start to have run first. The static entry points do nothing while no instance exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CommonMenuScene : SingletonMonoBehaviour<CommonMenuScene> {

	[SerializeField] private Text playerNameText;
	[SerializeField] private Image avatarImage;

	private AvatarMaster avatarMaster;
	private GameAvatarMaster gameAvatarMaster;

	[SerializeField] private GameObject footerObj;
	[SerializeField] private GameObject headerObj;

	/// <summary>
	/// Refresh reads these flags, so a change only takes effect on the next Refresh.
	/// </summary>
	static public bool useFooter = true;
	static public bool useHeader = false;

	private void Start()
	{
		avatarMaster 		= AvatarManager.GetAvatarMaster();
		gameAvatarMaster 	= AvatarManager.GetGameAvatarMaster();

		Refresh();
	}

	public void OnSettingButton()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);

		PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.OptionTop);
	}

	public void OnAchievementButton()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);

		PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.Achievement);
	}

	public void OnSelectAvterButton()
	{
		OutGameScene.ShowBarrier ();

		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );

		SceneChanger.ChangeScene( SceneChanger.eScene.AVATAR );
	}

	public void OnChangeModeButton()
	{
		OutGameScene.ShowBarrier ();

		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );

		// SINGLESKIN goes to HOME, and HOME or SELECTMODE go to SINGLESKIN. From any other scene
		// no scene change starts.
		if( SceneChanger.CurrentScene == SceneChanger.eScene.SINGLESKIN )
		{
			SceneChanger.ChangeScene( SceneChanger.eScene.HOME );
		}
		else if( SceneChanger.CurrentScene == SceneChanger.eScene.HOME ||
		         SceneChanger.CurrentScene == SceneChanger.eScene.SELECTMODE )
		{
			SceneChanger.ChangeScene( SceneChanger.eScene.SINGLESKIN );
		}
	}

	//現状は戦績
	public void OnPlayerInfoButton()
	{
		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );

		PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.PlayHistory);
	}

	//ヘルプボタン
	public void OnHelpButton()
	{
		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );

		//どの画面にいるか
		int helpId = 0;
		// Picks a help id by scene. For example, SINGLESKIN gives 13 when
		// UISingleSkinScene.IsSingle is set and 7 otherwise. RESULT and PICKUP share 14, and every
		// other scene gives 0.
		switch( SceneChanger.CurrentScene )
		{
			case SceneChanger.eScene.SELECTMODE:
				helpId = 6;
				break;
			case SceneChanger.eScene.SINGLESKIN:
			{
				if( UISingleSkinScene.IsSingle )
				{
					helpId = 13;
				}
				else
				{
					helpId = 7;
				}
				break;
			}
			case SceneChanger.eScene.RESULT:
			case SceneChanger.eScene.PICKUP:
				helpId = 14;
				break;
			default:
				helpId = 0;
				break;
		}

		// A positive id opens the help list and then the description for that id from the
		// HelpMaster resource. An id of 0 opens the general Help popup instead.
		if( 0 < helpId )
		{
			PopupMenuLoader.LoadOptionHelpListPopup(false, true);

			//ヘルプ読み込み
			var master = Resources.Load<HelpMaster>("Common/InternalMasterIntl/Popup/HelpMaster");
			PopupMenuLoader.LoadOptionHelpDescriptionPopup(master.GetHelp(helpId), true);
		}
		else
		{
			PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.Help);
		}
	}

	static public void Refresh()
	{
		// With no live instance the whole refresh is skipped.
		if(SingletonMonoBehaviour<CommonMenuScene>.Instance != null)
		{
			// アバター

			SingletonMonoBehaviour<CommonMenuScene>.Instance.playerNameText.text = PlayerData.GetPlayerName();

			var playerAvatarStatus = PlayerData.GetAvatarStatus(PlayerData.GetSelectAvatarId());
			var avater = SingletonMonoBehaviour<CommonMenuScene>.Instance.avatarMaster.GetAvatar(PlayerData.GetSelectAvatarId());
			// The sprite name is built from the avatar name, e.g. an AvatarName of X gives
			// "Avatar_X_L".
			SingletonMonoBehaviour<CommonMenuScene>.Instance.avatarImage.sprite = AssetBundlePackageResouces.Avatar.GetAvatarSprite(
				avater.AvatarId,
				"Avatar_"+avater.AvatarName+"_L",
				AssetBundleAvatar.eAtlasType.Full);


			SingletonMonoBehaviour<CommonMenuScene>.Instance.footerObj.SetActive(useFooter);
			SingletonMonoBehaviour<CommonMenuScene>.Instance.headerObj.SetActive(useHeader);

			SetActiveEffect(true);
		}
	}

	static public void SetActiveEffect( bool active, float time=0.0f )
	{
		if( SingletonMonoBehaviour<CommonMenuScene>.Instance != null )
		{
			// The coroutine runs on the instance, so it stops if that object is destroyed or
			// disabled.
			SingletonMonoBehaviour<CommonMenuScene>.Instance.StartCoroutine(
				SingletonMonoBehaviour<CommonMenuScene>.Instance.CoSetActiveEffect( active, time )
			);
		}
	}


	/// <summary>
	/// It only waits `time` seconds; with the default of 0 it waits one WaitForSeconds step.
	/// </summary>
	private IEnumerator CoSetActiveEffect( bool active, float time=0.0f )
	{
		yield return new WaitForSeconds(time);
	}
}
