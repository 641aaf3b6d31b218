/*
 * Captures a track screenshot, then uses a coroutine to save the track data after a short delay,
 * 0.2 seconds by default.
 */
using System.Collections;
using UnityEngine;

public class TestUploader : MonoBehaviour
{
    public void ShowUploadPanel()
    {
        FindObjectOfType<TrackScreenShot>().Capture();
        StartCoroutine(DelayedTrackSave());
    }

    private IEnumerator DelayedTrackSave(float delay = 0.2f)
    {
        yield return new WaitForSeconds(delay);
        FindObjectOfType<TrackUploadController>().SaveTrackData();
    }
}
