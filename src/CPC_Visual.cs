/*
 * Serializable colour set with defaults: green path, gray inactive path, white frustrum, yellow
 * handle.
 */
using UnityEngine;

[System.Serializable]
public class CPC_Visual  {

    public Color pathColor = Color.green;

    public Color inactivePathColor = Color.gray;

    public Color frustrumColor = Color.white;
    public Color handleColor = Color.yellow;
}
