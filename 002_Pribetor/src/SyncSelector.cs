/*
 * Each frame it shows or hides the play, record and ranking buttons, depending on whether the
 * level under the scroll snap is unlocked for the current package. On each snap event it shows the
 * next and previous arrows only where the snap can still move.
 */
using UnityEngine;

public class SyncSelector : MonoBehaviour {

	[SerializeField] Mobcast.Coffee.UI.ScrollSnap selector;
	[SerializeField] GameObject playButtonObject;
	[SerializeField] GameObject recButtonObject;
	[SerializeField] GameObject rankingButtonObject;
	[SerializeField] GameObject nextButtonObject;
	[SerializeField] GameObject prevButtonObject;
	
	void Update () {

		bool isPlayButtonActive = true;
		// Index 0 always keeps the buttons on. For a higher index i, the level is enum value i+1,
		// so index 2 checks value 3 and hides the buttons if the package's unlock level is below
		// it.
		if( selector.snapIndex > 0 ){
			PlayerData.eGameLevel level = (PlayerData.eGameLevel)(selector.snapIndex + 1);
			if( PackageStateManager.GetUnLockLevel( GameInfomationManager.PackageId ) < level ){
				isPlayButtonActive = false;
			}
		}
		
		if( playButtonObject != null ){
			// Comparing activeSelf first avoids calling SetActive every frame when nothing
			// changed.
			if( playButtonObject.activeSelf != isPlayButtonActive ){
				playButtonObject.SetActive( isPlayButtonActive );
			}
		}
		
		if( recButtonObject != null ){
			if( recButtonObject.activeSelf != isPlayButtonActive ){
				recButtonObject.SetActive( isPlayButtonActive );
			}
		}

		if( rankingButtonObject != null ){
			if( rankingButtonObject.activeSelf != isPlayButtonActive ){
				rankingButtonObject.SetActive( isPlayButtonActive );
			}
		}
		
	}
	
	/// <summary>
	/// The arrow objects are used without null checks, unlike the three buttons handled in Update,
	/// so both must be assigned.
	/// </summary>
	public void OnSnap( Mobcast.Coffee.UI.ScrollSnap snap )
	{
		this.nextButtonObject.SetActive( false );
		this.prevButtonObject.SetActive( false );

		this.nextButtonObject.SetActive( snap.canNextSnap );
		this.prevButtonObject.SetActive( snap.canPrevSnap );
	}
	
	
}
