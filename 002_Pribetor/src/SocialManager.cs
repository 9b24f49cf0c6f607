/*
 * Shares a screenshot. A UI event passes an int, which is cast to Type. The coroutine then shows
 * the barrier, writes the screen to a PNG under persistentDataPath, and posts it through SWorker
 * before hiding the barrier. Twitter and Facebook post once. Any other type shows a preview dialog
 * that can open the system chooser repeatedly until the user cancels. Any SWorker result other
 * than None shows a localized error dialog.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SocialManager : SingletonMonoBehaviour<SocialManager>
{
	public enum Type
	{
		None,
		Twitter,
		Facebook
	}

	private const string CaptureImageName = "Image/ScreenShot.png";

	[SerializeField] private Transform m_parent;

	private string CaptureImagePath
	{
		get{ return Application.persistentDataPath + "/" + CaptureImageName; }
	}

	/// <summary>
	/// Ints map by enum order: 0 None, 1 Twitter, 2 Facebook. Any other value takes the default
	/// chooser branch.
	/// </summary>
	public void OnClickFeedImage( int type )
	{
		StartCoroutine(IEFeedImage((Type)type));
	}

	private IEnumerator IEFeedImage( Type type )
	{
		OutGameScene.ShowBarrier();

		yield return GetScreenShot(type);

		yield return IERequestFeed(type);

		OutGameScene.HideBarrier();
	}

	public IEnumerator GetScreenShot( Type type )
	{
		var dir = Path.GetDirectoryName(CaptureImagePath);
		// File.Exists is false for a directory path, so CreateDirectory runs on every call. That
		// call leaves an existing directory as it is.
		if( !File.Exists(dir) )
		{
			Directory.CreateDirectory(dir);
		}

		// The old file is deleted and waited out first, so the final wait only ends once the new
		// capture exists.
		if( File.Exists(CaptureImagePath) )
		{
			File.Delete(CaptureImagePath);
			yield return new WaitWhile(()=>File.Exists(CaptureImagePath));
		}

		//　テクスチャ作成
		Texture2D texture = new Texture2D(Screen.width,Screen.height);

		// エンドオブフレーム
		yield return new WaitForEndOfFrame();

		// スクショ
		texture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
		// ReadPixels only has the finished frame after WaitForEndOfFrame. The texture matches the
		// screen size, e.g. 1080x1920.
		texture.Apply();

		// The PNG bytes are taken before the texture is destroyed.
		File.WriteAllBytes(CaptureImagePath, texture.EncodeToPNG());
		Destroy(texture);
		yield return new WaitWhile(()=>!File.Exists(CaptureImagePath));
	}

	private IEnumerator IERequestFeed( Type type )
	{
		switch( type )
		{
		case Type.Facebook:
		{
			bool isEnd = false;
			// result starts as Error and the callback overwrites it. WaitUntil checks isEnd once
			// per frame, and only None counts as success.
			SWorker.SocialWorkerResult result = SWorker.SocialWorkerResult.Error;
			SWorker.SocialWorker.PostFacebook(CaptureImagePath,(res)=>{result=res;isEnd=true;});
			yield return new WaitUntil(()=>isEnd);
			if( result != SWorker.SocialWorkerResult.None )
			{
				CreateDialogError(type,result);
			}
		}
		break;
		case Type.Twitter:
		{
			bool isEnd = false;
			SWorker.SocialWorkerResult result = SWorker.SocialWorkerResult.Error;
			SWorker.SocialWorker.PostTwitter(LocalizeManager.Text("SNS_TWITTER_DEFAULT_SHARE_TEXT"),string.Empty,CaptureImagePath,(res)=>{result=res;isEnd=true;});
			yield return new WaitUntil(()=>isEnd);
			if( result != SWorker.SocialWorkerResult.None )
			{
				CreateDialogError(type,result);
			}
		}
		break;
		default:
		{
			// The capture is reloaded from disk. LoadImage resizes the 0x0 texture to the PNG's
			// size.
			var image = File.ReadAllBytes(CaptureImagePath);
			Texture2D capture = new Texture2D(0,0);
			capture.LoadImage(image);

			DialogFeed feed = CreateDialogFeed(capture);
			feed.DestroyAction = ()=>{};

			// The loop ends when the dialog is gone or cancelled. Otherwise SetNone resets the
			// state so the next StateWait waits on a fresh choice, and each confirm opens the
			// chooser again.
			while( true )
			{
				yield return feed.StateWait();
				if( feed == null || feed.state == DialogFeed.State.Cancel )
				{
					break;
				}

				feed.SetNone();

				bool isEnd = false;
				SWorker.SocialWorkerResult result = SWorker.SocialWorkerResult.Error;
				SWorker.SocialWorker.CreateChooser(string.Empty,CaptureImagePath,(res)=>{result=res;isEnd=true;});
				yield return new WaitUntil(()=>isEnd);
				if( result != SWorker.SocialWorkerResult.None )
				{
					CreateDialogError(type,result);
				}
			}
			// The preview texture is freed only after the dialog loop has ended.
			Destroy(capture);
		}
		break;
		}
	}

	private DialogFeed CreateDialogFeed( Texture2D image = null )
	{
		DialogFeed feed = DialogFeed.Create(image);
		feed.transform.SetParent(m_parent);
		RectTransform rect = feed.GetComponent<RectTransform>();
		rect.localPosition = new Vector3(0,0,0);
		rect.offsetMin = new Vector2(0,0);
		// Zero offsets make the dialog's edges match its anchors inside m_parent.
		rect.offsetMax = new Vector2(0,0);
		rect.localScale = new Vector3(1,1,1);
		return feed;
	}

	private void CreateDialogError( Type type , SWorker.SocialWorkerResult res )
	{
		string title = string.Empty;
		string desc  = string.Empty;
		// For results other than NotAvailable and Error, title and description stay empty. Every
		// type except Twitter, None included, gets the Facebook texts.
		switch( res )
		{
		case SWorker.SocialWorkerResult.NotAvailable:
			if( type == Type.Twitter )
			{
				title = LocalizeManager.Text("ERROR_SNS_TWITTER_NOT_TITLE");
				desc  = LocalizeManager.Text("ERROR_SNS_TWITTER_NOT_DESC");
			}
			else
			{
				title = LocalizeManager.Text("ERROR_SNS_FACEBOOK_NOT_TITLE");
				desc  = LocalizeManager.Text("ERROR_SNS_FACEBOOK_NOT_DESC");
			}
			break;
		case SWorker.SocialWorkerResult.Error:
			if( type == Type.Twitter )
			{
				title = LocalizeManager.Text("ERROR_SNS_TWITTER_ERROR_TITLE");
				desc  = LocalizeManager.Text("ERROR_SNS_TWITTER_ERROR_DESC");
			}
			else
			{
				title = LocalizeManager.Text("ERROR_SNS_FACEBOOK_ERROR_TITLE");
				desc  = LocalizeManager.Text("ERROR_SNS_FACEBOOK_ERROR_DESC");
			}
			break;
		}

		PopupMenuLoader.LoadDialogPopup(title,desc);
	}
}
