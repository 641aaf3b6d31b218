/*
 * Hands the slider's current value to onFireBall; while no handler is set, firing does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PowerBarController : MonoBehaviour
{
    public Slider powerSlider;

    public Action<float> onFireBall;

    public void FireBall()
    {
        if (onFireBall != null)
            onFireBall(powerSlider.value);
    }
}
