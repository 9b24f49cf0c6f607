/*
 * Toggles cloud sign-in from one button and shows one of two objects for the current state.
 * OnEnable subscribes to the sign-in change event and syncs both objects. A click locks the button
 * until that event arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlletraGoogleSignInOut : MonoBehaviour
{
	[SerializeField]
	private GameObject offObject;

	[SerializeField]
	private GameObject onObject;

	[SerializeField]
	private Button button;

	private AlletraCloud alletraCloud;

	private void OnEnable()
	{
		Pribetor.CloudOnce.Cloud.OnSignedInChanged += OnSignedInChanged;

		if (alletraCloud == null)
		{
			alletraCloud = SingletonMonoBehaviour<AlletraCloud>.Instance;
		}

		onObject.SetActive(Pribetor.CloudOnce.Cloud.IsSignedIn);
		offObject.SetActive(!Pribetor.CloudOnce.Cloud.IsSignedIn);
	}

	private void OnDisable()
	{
		Pribetor.CloudOnce.Cloud.OnSignedInChanged -= OnSignedInChanged;
	}

	private void OnSignedInChanged(bool isSignedIn)
	{
		onObject.SetActive(isSignedIn);
		offObject.SetActive(!isSignedIn);
		button.interactable = true;
	}

	public void OnClickGPGSButton()
	{
		// The button is re-enabled only in OnSignedInChanged, which blocks repeated clicks while a
		// sign-in or sign-out is pending.
		button.interactable = false;

		if (Pribetor.CloudOnce.Cloud.IsSignedIn)
		{
			alletraCloud.UpdateAutoSignIn(false);
			Pribetor.CloudOnce.Cloud.SignOut();
		}
		else
		{
			alletraCloud.UpdateAutoSignIn(true);
			alletraCloud.Initialize();
		}
	}
}
