using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Share preview: shows the captured image and waits until the user shares or cancels.
/// </summary>
public class DialogFeed : MonoBehaviour
{
	public enum State
	{
		None,
		Share,
		Cancel
	}

	public State state = State.None;

	public Action DestroyAction;

	public static DialogFeed Create( Texture2D image )
	{
		GameObject go = new GameObject("DialogFeed", typeof(RectTransform));
		go.AddComponent<RawImage>().texture = image;
		return go.AddComponent<DialogFeed>();
	}

	/// <summary>
	/// Ends when the user has chosen, or when the dialog is gone.
	/// </summary>
	public IEnumerator StateWait()
	{
		while( this != null && state == State.None )
		{
			yield return null;
		}
	}

	public void SetNone()
	{
		state = State.None;
	}

	public void OnClickShare()
	{
		state = State.Share;
	}

	public void OnClickCancel()
	{
		state = State.Cancel;
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		if( DestroyAction != null )
		{
			DestroyAction();
		}
	}
}
