/*
 * Shows cloud sign-in and initialization state on screen. Awake subscribes to OnInitializeComplete
 * before calling Initialize. DoneInitialize then unsubscribes, sets the flag that OnGUI displays
 * and opens the achievements overlay.
 */
using UnityEngine;
using Pribetor.CloudOnce;
public class CloudOneceTest : MonoBehaviour
{

		bool isInitialize = false;
	
		// Use this for initialization
		void Awake ()
		{
				// 初期化待ち
				Cloud.OnInitializeComplete += DoneInitialize;
				Cloud.Initialize (false, true, false);
		
		}
	
		// 初期化結果
		public void DoneInitialize ()
		{
				Cloud.OnInitializeComplete -= DoneInitialize;
				isInitialize = true;
				ShowAchievements ();
		}
	
		private void OnGUI ()
		{
				//ログイン状態の表示
				GUI.Label (new Rect (0, 0, 200, 300), Cloud.IsSignedIn.ToString ());

				GUI.Label (new Rect (0, 300, 200, 300), isInitialize.ToString ());

		}
	
		//　実績リスト表示
		private void ShowAchievements ()
		{
				Cloud.Achievements.ShowOverlay ();
		}
}
