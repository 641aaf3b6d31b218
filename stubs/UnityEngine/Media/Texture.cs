// Stand-in for UnityEngine's Texture and Texture2D (no GPU: pixels kept in memory, rows bottom-up as in Unity).
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine.Rendering
{
    public enum TextureDimension { Tex2D }
}

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public Rendering.TextureDimension dimension { get { return Rendering.TextureDimension.Tex2D; } }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) { Resize(width, height); }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        /// <summary>
        /// Pixels live only in memory, so unlike Unity there is nothing to upload.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Nothing renders, so the screen is black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j, tx = destX + i, ty = destY + j;
                    // Out-of-range pixels are skipped silently here, while Unity logs an error for
                    // reading out of bounds.
                    if (sx >= 0 && sy >= 0 && sx < Screen.width && sy < Screen.height && tx >= 0 && ty >= 0 && tx < width && ty < height)
                        pixels[ty * width + tx] = new Color(0f, 0f, 0f, 1f);
                }
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            // Formats such as BMP or TGA, which Unity's LoadImage does not take, load here too.
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            Resize(image.Width, image.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int k = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(image.Data[k] / 255f, image.Data[k + 1] / 255f, image.Data[k + 2] / 255f, image.Data[k + 3] / 255f);
                }
            return true;
        }

        public byte[] EncodeToPNG() { return Encode(false, 0); }
        public byte[] EncodeToJPG(int quality = 75) { return Encode(true, quality); }

        byte[] Encode(bool jpg, int quality)
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    int k = ((height - 1 - y) * width + x) * 4;
                    data[k] = ToByte(c.r); data[k + 1] = ToByte(c.g); data[k + 2] = ToByte(c.b); data[k + 3] = ToByte(c.a);
                }
            using (var stream = new MemoryStream())
            {
                var writer = new ImageWriter();
                if (jpg) writer.WriteJpg(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
                else writer.WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }
    }
}
