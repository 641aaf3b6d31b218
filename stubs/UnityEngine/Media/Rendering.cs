// Stand-in for UnityEngine's Shader, Material, Renderer, MeshRenderer, TrailRenderer, Projector and Gizmos (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        Shader() { }
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Renderer owner;

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public bool HasProperty(string name) { return colors.ContainsKey(name); }
        public Color GetColor(string name) { Color c; colors.TryGetValue(name, out c); return c; }
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] sharedMats = new Material[0];

        // As in Unity, reading materials gives this renderer its own copies of the shared ones.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < sharedMats.Length; i++)
                    if (sharedMats[i] != null && sharedMats[i].owner != this)
                        sharedMats[i] = new Material(sharedMats[i]) { owner = this, name = sharedMats[i].name + " (Instance)" };
                return (Material[])sharedMats.Clone();
            }
            set { sharedMats = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        // No trail points are kept (nothing is drawn), so there is nothing to clear.
        public void Clear() { }
    }

    public class Projector : Behaviour { }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
