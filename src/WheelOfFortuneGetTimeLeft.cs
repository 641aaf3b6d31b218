/*
 * Counts down a wait shown as minutes and seconds on a button, swapping its sprite and
 * interactable state. GetTimeLeft either enables clicking at once when both values are zero or
 * starts the count; Update then ticks seconds down each frame, borrowing a minute when seconds run
 * out, until EnableMeForClicking stops the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelOfFortuneGetTimeLeft : MonoBehaviour
{
    public Image buttonImage;
    public Sprite CanClick;
    public Sprite CantClick;
    public float timeLeft;
    public float minutes;
    public float secs;
    public Text text;
    public bool canCount = false;

    public void Start()
    {
        if (minutes <= 0 && secs <= 0)
        {
            EnableMeForClicking();
        }
    }

    public void GetTimeLeft(float mins, float seconds)
    {
        buttonImage.sprite = CantClick;
        minutes = mins;
        secs = seconds;
        // Format example: 2 minutes and 5.4 seconds shows as 2:05.
        text.text = string.Format("{0:0}:{1:00}", minutes, secs);
        if (minutes <= 0 && seconds <= 0)
        {
            EnableMeForClicking();
        }
        else
        {
            canCount = true;
            DisableMe();
        }
    }

    private void Update()
    {
        if (!canCount) return;
        secs -= 1 * Time.deltaTime;
        // Example: 1 minute and 0.1 s with a 0.2 s frame drops to -0.1 s, then becomes 0 minutes
        // and 59.9 s.
        if (secs <= 0)
        {
            // A minute is taken only while one remains, its 60 seconds carried over. At 0:00
            // clicking is enabled.
            if (minutes > 0)
            {
                minutes -= 1;
                secs += 60;
            }

            if (minutes <= 0 && secs <= 0)
            {
                secs = 0;
                EnableMeForClicking();
            }


        }
        text.text = string.Format("{0:0}:{1:00}", minutes, secs);
    }

    public void EnableMeForClicking()
    {
        buttonImage.sprite = CanClick;
        buttonImage.GetComponent<Button>().interactable = true;
        canCount = false;
    }

    public void DisableMe()
    {
        buttonImage.sprite = CantClick;
        buttonImage.GetComponent<Button>().interactable = false;
    }
}
