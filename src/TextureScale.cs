/*
 * Resizes a texture in place by bilinear sampling. Each output pixel maps back to source
 * coordinates so that the first and last pixels of each axis line up, then blends its four
 * neighbouring source pixels.
 */
using UnityEngine;

public class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] src = tex.GetPixels();
        int w = tex.width;
        int h = tex.height;
        Color[] dst = new Color[newWidth * newHeight];

        // Shrinking width 4 to 7 gives stepX = 3/6 = 0.5, so x = 3 samples at 1.5, halfway between
        // pixels 1 and 2; Max(1, ...) avoids dividing by zero for a one-pixel target.
        float stepX = (w - 1f) / Mathf.Max(1, newWidth - 1);
        float stepY = (h - 1f) / Mathf.Max(1, newHeight - 1);

        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * stepY;
            int y0 = (int)fy;
            // Clamping to the last row keeps the bottom edge from reading past the array.
            int y1 = Mathf.Min(y0 + 1, h - 1);

            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * stepX;
                int x0 = (int)fx;
                int x1 = Mathf.Min(x0 + 1, w - 1);

                Color row0 = Color.Lerp(src[y0 * w + x0], src[y0 * w + x1], fx - x0);
                Color row1 = Color.Lerp(src[y1 * w + x0], src[y1 * w + x1], fx - x0);
                dst[y * newWidth + x] = Color.Lerp(row0, row1, fy - y0);
            }
        }

        tex.Resize(newWidth, newHeight);
        tex.SetPixels(dst);
        tex.Apply();
    }
}
