/*
 * Marks a track's start piece; CreatorEx finds it to place the ball.
 */
using UnityEngine;

public class StartTrackTagger : MonoBehaviour {
}
