/*
 * In creator mode, exiting the builder shows an exit warning over an occluding panel; any other
 * mode goes straight to the track play menu.
 */
using UnityEngine;
using DoozyUI;

[RequireComponent( typeof(UIHelper) )]
public class TownBuilderExit : MonoBehaviour
{

    public void Exit() {
        // This is an exact match, so only the value creator shows the warning.
        if (PlayerPrefs.GetString("TrackOpenMode", string.Empty) == "creator") {
            UIManager.ShowUiElement("OccludePanel", "TownBuilder");
            UIManager.ShowUiElement("ExitWarning", "TownBuilder");
        } else {
            GetComponent<UIHelper>().LoadTrackPlayMenuScene();
        }
    }

}
