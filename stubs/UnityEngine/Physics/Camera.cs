// Stand-in for UnityEngine's Camera and Screen (perspective maths only; nothing is rendered).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float TanY => MathF.Tan(fieldOfView * MathF.PI / 360f);
        float TanX => TanY * Screen.width / Screen.height;

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 d = transform.rotation * new Vector3((2 * position.x - 1) * TanX, (2 * position.y - 1) * TanY, 1);
            return new Ray(transform.position + d * nearClipPlane, d);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((p.x / (p.z * TanX) + 1) * 0.5f * Screen.width, (p.y / (p.z * TanY) + 1) * 0.5f * Screen.height, p.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the real screen size; here it starts at 1080 by 1920 and changes only
        /// through SetSize.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetSize(int w, int h) { width = w; height = h; }
        internal static void ResetState() { SetSize(1080, 1920); }
    }
}
