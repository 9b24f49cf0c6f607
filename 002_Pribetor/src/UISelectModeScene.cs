/*
 * Drives the level-select screen for one package in album mode. A scroll snap picks the level;
 * once the snap settles, the level is saved as the package's last played one and announced by a
 * voice. Start restores the level, sets up lock and recording state, starts the package BGM and
 * sets the cover and logo images. A level unlocked since the last visit keeps its animator
 * disabled until EntryStaging enables it, and Update turns on that level's toggle when the
 * animation ends. Play starts only unlocked levels, and the record button cycles recording types
 * through Android permission requests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class UISelectModeScene : MonoBehaviour, IUIScene {
	
	[SerializeField] FadeCanvas fadeCanvas;
	[SerializeField] Mobcast.Coffee.UI.ScrollSnap selector;
	[SerializeField] ParticleSystem partticle;
	[SerializeField] GameObject playButton;
	[SerializeField] System.Collections.Generic.List<GameObject> LockGameObject;
	[SerializeField] System.Collections.Generic.List<Mobcast.Coffee.UI.CompositeToggle> levelToggleList;
	[SerializeField] GameObject RecButtonObject;
	[SerializeField] Mobcast.Coffee.UI.CompositeToggle RecButtonToggle;
	[SerializeField] Image logoImage;
	[SerializeField] Image backImage;
	[SerializeField] GameObject tutorialPrefabWelcome3;
	[SerializeField] GameObject tutorialParent;
	
	private GameObject tutorialGameObject;
	
	/// <summary>
	/// Set only by InitLockLevel for a freshly unlocked level. unLockToggle is cleared after use,
	/// so Update turns it on only once.
	/// </summary>
	private Animator unLockAnimator;
	private Mobcast.Coffee.UI.CompositeToggle unLockToggle;
	
	/// <summary>
	/// False while Start restores the saved recording type, so that runs silently. A button press
	/// sets it true, and it stays true, which enables the confirm sound.
	/// </summary>
	private bool seRecButton;
	
	/// <summary>
	/// Stays -1 until Start records the initial snap index, so Update reacts only to later changes.
	/// </summary>
	private int prevSnapIndex = -1;
	
	void Awake () {
		// Set in Awake so the mode is already album when InitSelect checks it during Start.
		GameInfomationManager.GameMode = PlayerData.eGameMode.ALBUM;
		GameInfomationManager.SkinId = -1;
	}

	void Start () {

		this.unLockAnimator = null;
		this.unLockToggle = null;
		
		// Order matters. InitSelect loads the last played level, InitLockLevel may replace it with
		// a freshly unlocked level, and the snap index set at the end of Start uses whichever was
		// written last.
		InitSelect();
		InitLockLevel();
		InitRecording();
		
		PlayPackageIntro();
		
		PlaySoundManager.SetOutGameSe();
		PlaySoundManager.SetVolum();
		
		//メッセージ表示
		if( GameInfomationManager.IsPlayed() && !PlayerData.GetTutorialWelcome3() ){
			PlayerData.ChangeTutorialWelcome3( true );
			tutorialGameObject = PrefabTools.LoadPrefab ( tutorialPrefabWelcome3, this.tutorialParent );
		}

		PackageMaster.Package package = PackageManager.GetPackage( GameInfomationManager.PackageId );
		SetBackImage(package.Id);
		SetLogoImage(package.Id);

		// A level maps to snap index value minus one, so level 3 gives index 2. Copying it into
		// prevSnapIndex keeps this initial jump from being saved or voiced.
		selector.snapIndex = (int)GameInfomationManager.GameLevel - 1;
		prevSnapIndex = selector.snapIndex;
	}

	void Update(){
		
		if( null != unLockAnimator && null != unLockToggle ){
			// normalizedTime reaches 1 once the current state on layer 0 has played through, so
			// the toggle switches on as the unlock animation finishes.
			if( unLockAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 ){
				
				unLockToggle.booleanValue = true;
				unLockToggle = null;
			}
		}
		
		// Waits until the snap has settled and is not being dragged, so levels passed while
		// scrolling are neither saved nor voiced. For example, index 1 becomes level 2, which is
		// saved at once.
		if( !selector.isNeedSnap && !selector.isDragging ) {
			if( selector.snapIndex != prevSnapIndex ) {
				prevSnapIndex = selector.snapIndex;

				PlayerData.eGameLevel level = (PlayerData.eGameLevel)(selector.snapIndex + 1);
				PackageStateManager.SetLastPlayGameLevel( GameInfomationManager.PackageId, level );
				PackageStateManager.Save();

				PlayModeVoice( level );
			}
		}
	}

	// モードボイス
	private void PlayModeVoice( PlayerData.eGameLevel level ){
		// Levels without a case play nothing.
		switch( level ){
			case PlayerData.eGameLevel.EASY      : PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Easy ); break; 
			case PlayerData.eGameLevel.NORMAL    : PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Normal ); break;
			case PlayerData.eGameLevel.HARD      : PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Hard ); break;
			case PlayerData.eGameLevel.ENDLESS   : PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Endless ); break;
		}
	}

	private void PlayPackageIntro() {

		// パッケージのIntroを探して
		PackageMaster.Package package = PackageManager.GetPackage( GameInfomationManager.PackageId );
		SoundMaster.Sound introBgmSound = SoundManager.GetSound( package.SoundId );
		
		// Restarts the BGM only when a different cue is playing, so an intro already running is
		// not cut off.
		if( introBgmSound.Name != PlaySoundManager.GetPlayBgmName() ){
			PlaySoundManager.SetBgmCue( introBgmSound.Name, true );
			PlaySoundManager.PlayBgmByCueId( 0 );
		}
	}
	
	void InitSelect() {
		if (GameInfomationManager.GameMode == PlayerData.eGameMode.ALBUM) {
			GameInfomationManager.GameLevel = PackageStateManager.GetLastPlayGameLevel ( GameInfomationManager.PackageId );
		}
	}

	void SetBackImage(int packageId) {
		backImage.sprite = AssetBundlePackageResouces.GetPreLoadResources(packageId).CoverImage;
	}
	
	void SetLogoImage(int packageId) {
		logoImage.sprite = AssetBundlePackageResouces.GetPreLoadResources(packageId).LogoImage;		
	}
	
	// レベル開放
	void InitLockLevel(){
		
		PlayerData.eGameLevel lastestUnLockLevel = PackageStateManager.GetUnLockLevel( GameInfomationManager.PackageId );

		bool isNeedUnlockEffect = false;
		// Walks the levels in enum order. isNeedUnlockEffect is false up to the latest unlocked
		// level and true after it, so later levels show their lock with the toggle off. Example
		// with latest unlock 2 and its effect not yet done: level 1 has its toggle on and lock
		// hidden; level 2 keeps its lock shown, toggle off and animator disabled; levels 3 and 4
		// stay locked. If the effect was already done, level 2 shows as unlocked.
		foreach( PlayerData.eGameLevel level in System.Enum.GetValues( typeof( PlayerData.eGameLevel ) ) ){
			
			// Levels with no lock slot in the list are skipped.
			if( LockGameObject.Count <= (int)(level)-1 ){
				continue;
			}
			
			GameObject lockObject = LockGameObject[(int)(level)-1];
			
			if( lastestUnLockLevel == level && !PackageStateManager.IsDoneUnlockEffect( GameInfomationManager.PackageId ) ){
				isNeedUnlockEffect = true;
				
				//unLock演出
				unLockAnimator = lockObject.GetComponent<Animator>();
				unLockAnimator.enabled = false;
				unLockToggle = levelToggleList[(int)(level)-1];
				
				// Marks the effect done at once, so it plays only on the first visit after the
				// unlock, and the selector opens on that level.
				PackageStateManager.DoneUnlockEffect( GameInfomationManager.PackageId );
				
				GameInfomationManager.GameLevel = lastestUnLockLevel;
			}
			
			levelToggleList[(int)(level)-1].booleanValue = !isNeedUnlockEffect;
			lockObject.SetActive( isNeedUnlockEffect );
			
			if( lastestUnLockLevel == level ){
				isNeedUnlockEffect = true;
			}
			
		}
	}
	
	// 録画
	void InitRecording(){
		
		// seRecButton is still false here, so restoring the saved type plays no sound.
		OnRecButton( (int)PlayerData.GetRecordingType() );
	}
	
	// プレイボタン
	public void OnPlayButton(){
		
		// -1 means no snap position, so nothing starts.
		if( this.selector.snapIndex == -1 ){
			return;
		}
		
		PlayerData.eGameLevel level = (PlayerData.eGameLevel)(this.selector.snapIndex + 1);
		
		// A level above the package's unlock level is ignored.
		if( PackageStateManager.GetUnLockLevel( GameInfomationManager.PackageId ) < level ){
			return;
		}
		
		GameInfomationManager.isResume = false;
		PlayerData.eGameMode gameMode = PlayerData.eGameMode.ALBUM;
		GameStarter.StartGame( gameMode, level );
		
		StartCoroutine ( IECloseParticle() );
	}
	
	private IEnumerator IECloseParticle(){
		
		this.partticle.Play();
		
		float time = this.partticle.duration;
		float tfout = this.fadeCanvas.FadeOutSec;
		if( tfout > time ){
			time = tfout;
		}
		
		yield return null;
		
		// After one frame, the play button is destroyed and the common menu effect is switched
		// off, both timed to the fade-out length.
		Destroy( this.playButton, tfout );
		
		CommonMenuScene.SetActiveEffect( false, tfout );
	}
	
	// バックボタン
	public void OnBackButton(){
		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Negative );
		SceneChanger.ChangeScene( SceneChanger.eScene.HOME );
		OutGameScene.ShowBarrier();
	}
	
	// 録画ボタン
	public void OnRecButton(){
		this.seRecButton = true;
		
		// Cycles the toggle index 0→1→2→0 and applies the recording type with that number, so
		// index 2 wraps to 0.
		OnRecButton( (RecButtonToggle.indexValue+1)%3 );
	}
	
	// 録画ボタン
	public void OnRecButton(int index) {

		// Off applies at once. On and FullOn change the saved type and the toggle only from the
		// permission callbacks, so the toggle keeps its old index until the request answers.
		// Indices with no matching case do nothing.
		switch ((PlayerData.eRecordingType)index) {
			case PlayerData.eRecordingType.Off: {
				if( this.seRecButton ){
					PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );
				}
				PlayerData.ChangeRecordingType( PlayerData.eRecordingType.Off );
				RecButtonToggle.indexValue = (int)PlayerData.eRecordingType.Off;
				break;
			}
			case PlayerData.eRecordingType.On: {
				PermissionCheck(PlayerData.eRecordingType.On,
						AndroidPermission.READ_PHONE_STATE,
						AndroidPermission.CAMERA,
						AndroidPermission.RECORD_AUDIO,
						AndroidPermission.WRITE_EXTERNAL_STORAGE
				);
				break;
			}
			case PlayerData.eRecordingType.FullOn: {
				PermissionCheck(PlayerData.eRecordingType.FullOn,
						AndroidPermission.READ_PHONE_STATE,
						AndroidPermission.CAMERA,
						AndroidPermission.RECORD_AUDIO,
						AndroidPermission.WRITE_EXTERNAL_STORAGE,
						AndroidPermission.RECORD_AUDIO
				);
				break;
			}
		}
	}

	private void PermissionCheck(PlayerData.eRecordingType target, params AndroidPermission[] permissions) {
		// The first callback applies the target type, and for FullOn it also asks Everyplay for
		// face-cam permission. The second callback falls back to Off. Both play the same sound
		// when the change came from a button press.
		UniAndroidPermission.RequestPremissions(new System.Collections.Generic.List<AndroidPermission>(permissions), () => {
			if( this.seRecButton ){
				PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );
			}

			if (target == PlayerData.eRecordingType.FullOn) {
				Everyplay.FaceCamRequestRecordingPermission();
			}
			PlayerData.ChangeRecordingType( target );
			RecButtonToggle.indexValue = (int)target;
		}, () => {
			if( this.seRecButton ){
				PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );
			}
			PlayerData.ChangeRecordingType( PlayerData.eRecordingType.Off );
			RecButtonToggle.indexValue = (int)PlayerData.eRecordingType.Off;
		});
	}
	
	// ランキングボタン
	public void OnRankingButton(){
		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );
		
		// Uses the snap position directly, without the unlock check that OnPlayButton applies.
		PlayerData.eGameLevel level = (PlayerData.eGameLevel)(selector.snapIndex+1);
		PopupMenuLoader.LoadRankingPopup( PlayerData.eGameMode.ALBUM, GameInfomationManager.PackageId, level );
	}
	
	//演出関連
	
	// 入場演出
	public void OnEntryScreenStaging(){
		StartCoroutine( EntryStaging() );
	}
	
	private IEnumerator EntryStaging (){
		
		this.selector.snapIndex = (int)GameInfomationManager.GameLevel - 1;
		
		
		float time = this.fadeCanvas.FadeInSec;
		this.fadeCanvas.StartFadeIn();
		
		// The extra 1.5 seconds after the fade-in holds the unlock animation until the screen is
		// visible. Update completes the toggle once the animation ends.
		yield return new WaitForSeconds ( time + 1.5f );
		
		if( this.unLockAnimator != null ){
			this.unLockAnimator.enabled = true;
		}
		yield break;
	}
	
	// 退場演出
	public void OnExitScreenStaging(){
		StartCoroutine( ExitStaging() );
	}
	
	private IEnumerator ExitStaging(){

		float time = this.fadeCanvas.FadeOutSec;
		this.fadeCanvas.StartFadeOut();
		
		// The scene is removed only after the full fade-out time. The AddSceneTool on this
		// GameObject supplies the scene's name.
		yield return new WaitForSeconds ( time );
		
		OutGameScene.DeleteSceneBySceneName( gameObject.GetComponent<AddSceneTool>().GetSceneName() );
		OutGameScene.HideBarrier();
	}
	
	void OnDestroy(){
		
		// The tutorial popup was created under tutorialParent in Start, so it is destroyed
		// together with this scene.
		if( tutorialGameObject != null ){
			Destroy( tutorialGameObject );
		}
	}
	
}
