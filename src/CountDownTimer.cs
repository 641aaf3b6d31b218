/*
 * Counts a float number of seconds down each frame while IsRunning is set. It raises OnTick about
 * once per elapsed second and OnTimerComplete when time reaches zero. The whole-unit fields and
 * the short text in timerFormatted are rebuilt from timeLeft.
 */
using System;
using UnityEngine;

public class CountDownTimer : MonoBehaviour
{
    public Action OnTimerComplete;
    public Action OnTick;
    public bool IsRunning;
    public float timeLeft;
    private float tickTimer = 0;
    public string timerFormatted;
    public int hoursLeft;
    public int minutesLeft;
    public int secondsLeft;

    public void OnEnable()
    {
        ConvertToTimeUnits();
    }

    public void ConvertToTimeUnits()
    {
        // Each unit comes from the whole remaining time, so 3725 seconds gives 1 hour, 62 minutes
        // and 3725 seconds, and the text shows only the largest nonzero unit, "1h".
        hoursLeft = (int)timeLeft / 3600;
        minutesLeft = (int)timeLeft / 60;
        secondsLeft = (int)timeLeft;
        ReturnTimerFormatted();
    }

    public void Update()
    {
        if (IsRunning)
        {
            tickTimer += (1 * Time.deltaTime);

            if (tickTimer >= 1)
            {
                tickTimer = 0;

                if (OnTick != null)
                {
                    OnTick();
                }
            }


            timeLeft -= (1 * Time.deltaTime);
            hoursLeft = (int)timeLeft / 3600;
            minutesLeft = (int)timeLeft / 60;
            secondsLeft = (int)timeLeft;
            if (timeLeft <= 0)
            {
                // TimerFinished zeroes every field and fires OnTick before OnTimerComplete, after
                // which the text reads "0s".
                TimerFinished();
                StopTimer();
            }
            ReturnTimerFormatted();
        }
    }

    public void SetTime(float amount)
    {
        timeLeft = amount;
    }

    public void AddTime(float amount)
    {
        timeLeft += amount;
    }

    public void StopTimer()
    {
        IsRunning = false;
    }

    public void StartTimer()
    {
        IsRunning = true;
    }

    public void TimerFinished()
    {
        IsRunning = false;
        timeLeft = 0;
        minutesLeft = 0;
        hoursLeft = 0;
        secondsLeft = 0;
        if (OnTick != null) OnTick();
        if (OnTimerComplete != null) OnTimerComplete();
    }

    public string ReturnTimerFormatted()
    {
        if (hoursLeft > 0)
        {
            return timerFormatted = hoursLeft + "h";
        }
        else if (minutesLeft > 0)
        {
            return timerFormatted = minutesLeft + "m";
        }
        else
        {
            // Below a minute the float is rounded, so 0.6 seconds left shows "1s".
            int roundAmount = Mathf.RoundToInt(timeLeft);
            return timerFormatted = roundAmount + "s";
        }
    }


}
