/*
 * Checks that the scene has both a start track piece and a hole, leaving a player-facing message
 * in errorMessage when one is missing.
 */
using UnityEngine;

public class TrackValidator : MonoBehaviour {

	public string errorMessage;

	public bool IsValidTrack{ get; set; }

	public bool IsTrackValid()
	{
		errorMessage = string.Empty;
		// && stops at the first failure, so with no start piece the start message is kept and
		// HasEndTrack never runs.
		if (HasStartTrack() && HasEndTrack())
		{
			return true;
		}

		return false;
	}

	public bool HasStartTrack()
	{
        if(FindObjectOfType<StartTrackTagger>())
        {
            return true;
        }else{

        errorMessage = "You can't test the track because you don't have a starting track peice. Add the start peice to you're level!";
		return false;
        }
	}

	public bool HasEndTrack()
	{
        if(FindObjectOfType<HoleTagger>() != null)
        {
            return true;
        }
        errorMessage = "You can't test the track because you don't have a hole, Pick a hole from the selection menu and place it in you're level.";
        return false;
	}

	public bool  HasBeenCompleted()
	{
		return true;
	}

}
