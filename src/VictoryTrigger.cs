/*
 * Calls Victory on the first BallScript entering this trigger; hitBefore then blocks later
 * entries.
 */
using UnityEngine;

public class VictoryTrigger : MonoBehaviour
{
    public bool hitBefore;

    void OnTriggerEnter(Collider other)
    {
        BallScript ball = other.GetComponent<BallScript>();

        if (ball != null && !hitBefore)
        {
            hitBefore = true;
            ball.Victory();
        }
    }
}
