/*
 * Captures a centered screen region sized by a reference RectTransform and hands the texture to
 * OnScreenShotTaken. HideGrid and ShowGrid forward to the grid projector of the TestTrack found in
 * the scene.
 */
using System;
using System.Collections;
using UnityEngine;

public class TrackScreenShot : MonoBehaviour
{
    [Header("References Setup")]
    public Canvas refCanvas;

    public RectTransform screenShotSizeRef;

    private Texture2D screenshotTex;

    public Action<Texture2D> OnScreenShotTaken;

    public void Capture()
    {
        StartCoroutine(OnPostRender());
    }

    private IEnumerator OnPostRender()
    {
        //Create a new rect using the reference canvas and size reference rect transforms
        Rect rect = RectTransformUtility.PixelAdjustRect(screenShotSizeRef, refCanvas);
        screenshotTex = new Texture2D((int)rect.width, (int)rect.height);

        // ReadPixels reads the rendered frame, so the read waits for the end of the frame.
        yield return new WaitForEndOfFrame();
        // The region is centered: a 1920x1080 screen and an 800x600 rect are read from (560, 240).
        screenshotTex.ReadPixels(new Rect((Screen.width - rect.width) * 0.5f, (Screen.height - rect.height) * 0.5f, rect.width, rect.height), 0, 0, false);
        Debug.Log(new Rect((Screen.width - rect.width) * 0.5f, (Screen.height - rect.height) * 0.5f, rect.width, rect.height));
        screenshotTex.Apply(true, false);
        // The texture is passed to TextureScale.Bilinear with a 256 by 256 size before anyone
        // receives it.
        TextureScale.Bilinear(screenshotTex, 256, 256);
        Debug.Log(screenshotTex.dimension);
        if (OnScreenShotTaken != null)
        {
            // Subscribers receive the same texture object that is kept in screenshotTex.
            OnScreenShotTaken(screenshotTex);
        }
    }

    public void HideGrid()
    {
        FindObjectOfType<TestTrack>().HideGridProjector();
    }

    public void ShowGrid()
    {
        FindObjectOfType<TestTrack>().ShowGridProjector();
    }
}
