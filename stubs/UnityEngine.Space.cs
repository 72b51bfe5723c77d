// Stand-in for Unity's vectors, maths, random numbers, screen, input, camera and physics: only
// what the game calls. The screen is 1080 x 1920 and the one camera looks along +z.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        internal static Vector3 Parse(string text)
        {
            float[] v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        private static System.Random s_random = new System.Random();

        public static void InitState(int seed) => s_random = new System.Random(seed);

        /// <summary>
        /// Floats may reach max; ints never do.
        /// </summary>
        public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
        public static int Range(int min, int max) => s_random.Next(min, max);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public struct Touch
    {
        public int fingerId;
    }

    /// <summary>
    /// Mouse button 0 and touch 0 are one pointer, set by Engine.Frame and play/. A test sets
    /// touchSupported to false for a mouse with no touch, where touch 0 is out of range.
    /// </summary>
    public static class Input
    {
        internal static bool s_down;
        internal static bool s_up;
        internal static bool s_held;
        public static Vector3 mousePosition;
        public static bool touchSupported = true;

        public static int touchCount => touchSupported && s_held ? 1 : 0;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_up;
        public static Touch GetTouch(int index) => index >= 0 && index < touchCount ? new Touch { fingerId = index } : throw new System.ArgumentException("Index out of bounds.");
    }

    /// <summary>
    /// Orthographic, size 5 (half the screen's height in world units), at (0, 0, -10).
    /// </summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();
        private const float m_size = 5f;
        private readonly Vector3 m_position = new Vector3(0, 0, -10);
        private float __HalfWidth => m_size * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return new Vector3(m_position.x + (p.x * 2 / Screen.width - 1) * __HalfWidth, m_position.y + (p.y * 2 / Screen.height - 1) * m_size, m_position.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return new Vector3(((p.x - m_position.x) / __HalfWidth + 1) * Screen.width / 2, ((p.y - m_position.y) / m_size + 1) * Screen.height / 2, p.z - m_position.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray { origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0)) };
        }
    }

    /// <summary>
    /// A ray from the camera, so always along +z.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active BoxCollider on a layer in the mask that the ray meets within
        /// maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Vector3 c = box.transform.position + box.center;
                float distance = c.z - box.size.z / 2 - ray.origin.z;
                if ((layerMask & 1 << box.gameObject.layer) != 0 && Math.Abs(ray.origin.x - c.x) <= box.size.x / 2
                    && Math.Abs(ray.origin.y - c.y) <= box.size.y / 2 && distance >= 0 && distance <= best)
                {
                    best = distance;
                    hit.collider = box;
                }
            }
            return hit.collider != null;
        }
    }
}
