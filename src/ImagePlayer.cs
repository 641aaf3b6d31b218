/*
 * Steps an Image through its sprites at frameRate frames per second while enabled, starting over
 * from the first sprite when IsRepeatable is set; disabling stops playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImagePlayer : MonoBehaviour
{

    public bool IsRepeatable;
    public float frameRate;

    public Sprite[] sprites;

    public Image image;

    void OnEnable()
    {
        StartCoroutine(PlayNextFile());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public IEnumerator PlayNextFile()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            image.sprite = sprites[i];
            // Each frame waits 1/frameRate seconds, so 10 gives 0.1 seconds.
            yield return new WaitForSeconds(1f/frameRate);
        }

        if (IsRepeatable == true)
        {
            StartCoroutine(PlayNextFile());
        }
    }

}
