/*
 * On enable, turns test mode on, spawns the game script, then spawns and sets up a ball offset
 * from the start piece; disabling turns test mode off again. Without a StartTrackTagger in the
 * scene, the position lookup throws.
 */
using UnityEngine;

public class CreatorEx : MonoBehaviour
{
    public GameObject gameScriptPrefab;
    public GameObject ballPrefab;
    public Vector3 ballOffset;

    public void OnEnable()
    {
        GlobalSettings.Instance.InTestMode = true;

        Instantiate(gameScriptPrefab);

        Vector3 startPos = FindObjectOfType<StartTrackTagger>().transform.position + ballOffset;
        GameObject ball = Instantiate(ballPrefab, startPos, Quaternion.identity);
        ball.GetComponent<BallScript>().Setup();
    }

    void OnDisable()
    {
        GlobalSettings.Instance.InTestMode = false;
    }
}
