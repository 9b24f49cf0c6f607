/*
 * On Start, points this object's Canvas at the camera tagged OutGameCamera and disables the
 * canvas's previous camera, if it had one.
 */
using UnityEngine;

public class AttachOutGame2DCamera : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Canvas canvas = gameObject.GetComponent<Canvas>();
		Camera oldCamera = canvas.worldCamera;
		Camera newCamera = GameObject.FindGameObjectWithTag("OutGameCamera").GetComponent<Camera>();
		canvas.worldCamera = newCamera;
		if (null != oldCamera)
		{
			oldCamera.enabled = false;
		}
	}
}
