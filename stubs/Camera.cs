// Stand-in for UnityEngine.Camera: a perspective projection for the conversions between screen,
// viewport and world points; Render draws nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.mActive && g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        /// <summary>
        /// Aspect always comes from the fixed screen size here, whatever the target texture, while
        /// Unity's camera aspect follows its own pixel rect.
        /// </summary>
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float halfH = p.z * TanHalf, halfW = halfH * Aspect;
            Vector3 local = new Vector3((2 * p.x - 1) * halfW, (2 * p.y - 1) * halfH, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (Math.Abs(local.z) < 1e-6f) { return new Vector3(0.5f, 0.5f, 0); }
            float halfH = local.z * TanHalf, halfW = halfH * Aspect;
            return new Vector3(local.x / halfW / 2 + 0.5f, local.y / halfH / 2 + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public void Render() { }
    }
}
