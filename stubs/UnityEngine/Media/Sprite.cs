// Stand-in for UnityEngine's Sprite (nothing is drawn).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture != null && (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height))
                throw new System.ArgumentException("Could not create sprite: the rect lies outside the texture.");
            // Unlike Unity, the texture, rect and pivot are not kept.
            return new Sprite();
        }
    }
}
