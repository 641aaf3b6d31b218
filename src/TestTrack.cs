using UnityEngine;

public class TestTrack : MonoBehaviour
{
    // local references
    public GameObject uiParent;
    public GameObject cam;
    public CreatorEx startupObject;
    public Projector gridProjector;

	[Header("Prefabs Settigns")]
    public GameObject startupObjPrefab;
    public TownBuilder_UI_TrackValidator TrackValidator;

    // method to play the track
    public void Test()
    {   
		// prevent user from testing if track is not validated.
        if(FindObjectOfType<TrackValidator>().IsTrackValid())
        {
            Debug.Log("TestTrack: track validated Testing Track");

            // move user to the track testing area.
            uiParent.SetActive(false);
            cam.SetActive(false);
            startupObject.gameObject.SetActive(true);

            // turn off the grid projector
            if (gridProjector != null)
            {
                gridProjector.enabled = false;
            }
        }
        else
        {
            Debug.Log("TestTrack: track not validated Testing Track");
            this.TrackValidator.SetMessage(FindObjectOfType<TrackValidator>().errorMessage);
            DoozyUI.UIManager.ShowUiElement("TrackValidator", "TownBuilder");
            
        }

        // reset victory triggers
        ResetVictoryTriggers();
    }

    // method to test the track
    public void PlayTrack()
    {
        Debug.Log("TestTrack: playing track");

        // move user to the track testing area
        uiParent.SetActive(false);
        cam.SetActive(false);
        startupObject.gameObject.SetActive(true);        
        
        // turn off the grid projector
        if(gridProjector != null)
        {
            gridProjector.enabled = false;
        }
    }

    /// <summary>
    /// Returns to editing and isTrackValidated determines if track is sumitted or validated.
    /// </summary>
    /// <param name="isTrackValidated"></param>
    public void ReturnToEditing(bool isTrackValidated = false)
    {
        FindObjectOfType<TrackValidator>().IsValidTrack = isTrackValidated;

        // move user back to building area.
        startupObject.gameObject.SetActive(false);
        // A GameScript and a BallScript must both exist here, or FindObjectOfType yields null and
        // the call throws.
        Destroy(FindObjectOfType<GameScript>().gameObject);
        Destroy(FindObjectOfType<BallScript>().gameObject);
        uiParent.SetActive(true);
        cam.SetActive(true);

        // turn on the grid projector
        if (gridProjector != null)
        {
            gridProjector.enabled = true;
        }
    }

    /// <summary>
    /// Retry testing the track and resets all triggers.
    /// </summary>
    public void RetryTrack()
    {
        // The finally block runs even if no GameScript or BallScript is found, so triggers are
        // still reset and the run restarted. The exception propagates afterwards.
        try
        {
            // Destroy takes effect at the end of the frame, so these objects still exist while
            // OnEnable below runs.
            Destroy(FindObjectOfType<GameScript>().gameObject);
            Destroy(FindObjectOfType<BallScript>().gameObject);
        }
        finally
        {
            ResetVictoryTriggers();
            
            startupObject.gameObject.SetActive(true);
            // SetActive(true) on an already active object does not raise OnEnable, so it is called
            // directly to restart the run.
            startupObject.OnEnable();
        }
    }

    /// <summary>
    /// Resets all victory triggers on the track.
    /// </summary>
    void ResetVictoryTriggers()
    {
        // Only triggers on active GameObjects are found. Inactive ones keep their hitBefore value.
        VictoryTrigger[] allTriggers = FindObjectsOfType<VictoryTrigger>();
        foreach (var trigger in allTriggers)
        {
            trigger.hitBefore = false;
        }
    }

    // hide the grid projector
    public void HideGridProjector()
    {
        if(gridProjector != null)
        {
            // Switches the whole GameObject, separate from the component flag that Test and
            // ReturnToEditing change.
            gridProjector.gameObject.SetActive(false);
        }
    }

    // show the grid projector
    public void ShowGridProjector()
    {
        if(gridProjector != null)
        {
            gridProjector.gameObject.SetActive(true);
        }
    }
}
