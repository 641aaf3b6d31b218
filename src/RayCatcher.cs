/*
 * Holds a paused flag that pause(bool) sets.
 */
using UnityEngine;

public class RayCatcher : MonoBehaviour
{
    public bool isPaused;

    public void pause(bool value)
    {
        isPaused = value;
    }
}
