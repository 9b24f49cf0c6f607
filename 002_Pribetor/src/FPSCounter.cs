/*
 * Computes a frame rate in Update and draws it in a small on-screen box on every GUI pass.
 */
using UnityEngine;


public class FPSCounter : MonoBehaviour
{
	private float fps;
	private int frameCount;
	private float prevTime;

	[SerializeField]
	private bool anotherCountFlag = false;



	void Update()
	{
		if (anotherCountFlag == false)
		{
			// With the flag off, the rate comes from the last frame alone; for example, a
			// deltaTime of 0.02 gives 50.
			fps = 1f / Time.deltaTime;
			return;

		}

		frameCount++;
		float time = Time.realtimeSinceStartup - prevTime;
		// With the flag on, frames are averaged over windows of at least half a second; for
		// example, 30 frames in 0.5 seconds gives 60.
		if (0.5f <= time)
		{
			fps = frameCount / time;
			frameCount = 0;
			prevTime = Time.realtimeSinceStartup;
		}
	}
	void OnGUI()
	{
		GUI.Box(new Rect(5, 170, 80, 30), "");
		GUI.Label(new Rect(10, 175, 80, 50), fps.ToString() + "FPS");
	}
}
