/*
 * Button handlers that call the Metaps analytics script and a native function bound through
 * DllImport on "__Internal", which is reached only after a platform check.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class TestMetaps : MonoBehaviour
{
    [DllImport("__Internal", EntryPoint = "LogIDFA_")]
    private static extern void LogIDFA_();

    void OnGUI()
    {
    }

    public void OnClickEvent()
    {
        MetapsAnalyticsScript.TrackEvent("TestTutorial", "start");
        // Random.Range on ints excludes the maximum, so this yields 0 or 1, and the finish event
        // is tracked on about half of the clicks.
        if (Random.Range(0, 2) == 0)
        {

            MetapsAnalyticsScript.TrackEvent("TestTutorial", "finish");
        }
    }

    public void OnClickProfile()
    {
        MetapsAnalyticsScript.SetUserProfile("NAME", "testuser");
    }

    public void OnClickIDFA()
    {
        LogIDFA();
    }

    static void LogIDFA()
    {
        // The native entry point is linked only into the iOS player.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            LogIDFA_();
        }
    }
}
