/*
 * Shows the Everyplay plugin's recording state as seven stacked labels and wires button handlers
 * that start, stop or replay a recording. OnReadyForRecording counts its own calls, and the last
 * label displays that count.
 */
using UnityEngine;

public class TestEP : MonoBehaviour 
{
    private int OnReadyForRecordingEnabled = 0;
	void Start () 
	{
	}

    public void OnReadyForRecording(bool enabled)
    {
        // Each call adds 1, and a call with enabled true adds 1 more, so calls with true, false,
        // true leave the counter at 5.
        OnReadyForRecordingEnabled++;
        if(enabled)
        {
            OnReadyForRecordingEnabled++;
        }
    }

    void OnGUI()
    {
        // Every OnGUI pass queries the plugin again, so the labels follow state changes without
        // any cached values.
        GUI.Label(new Rect(0.0f,  0.0f, 200.0f, 50.0f), 
            "IsPaused : " + Everyplay.IsPaused());
        GUI.Label(new Rect(0.0f, 20.0f, 200.0f, 50.0f), 
            "IsReadyForRecording : " + Everyplay.IsReadyForRecording());
        GUI.Label(new Rect(0.0f, 40.0f, 200.0f, 50.0f), 
            "IsRecording : " + Everyplay.IsRecording());
        GUI.Label(new Rect(0.0f, 60.0f, 200.0f, 50.0f), 
            "IsRecordingSupported : " + Everyplay.IsRecordingSupported());
        GUI.Label(new Rect(0.0f, 80.0f, 200.0f, 50.0f), 
            "IsSingleCoreDevice : " + Everyplay.IsSingleCoreDevice());
        GUI.Label(new Rect(0.0f, 100.0f, 200.0f, 50.0f), 
            "IsSupported : " + Everyplay.IsSupported());
        GUI.Label(new Rect(0.0f, 120.0f, 200.0f, 50.0f), 
            "OnReadyForRecording : " + OnReadyForRecordingEnabled);
    }

    public void OnClickStart()
    {
        Everyplay.StartRecording();
    }

    public void OnClickEnd()
    {
        Everyplay.StopRecording();
    }

    public void OnClickShare()
    {
        Everyplay.PlayLastRecording();
    }

    public void OnClickTitle()
    {
    }
}
