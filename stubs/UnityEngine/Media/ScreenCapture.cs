// Stand-in for UnityEngine's ScreenCapture (nothing renders: writes a black PNG of the screen size).
using System.IO;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        // A relative path goes under persistentDataPath, as Unity does on mobile.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            var tex = new Texture2D(Screen.width, Screen.height);
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, tex.EncodeToPNG());
        }
    }
}
