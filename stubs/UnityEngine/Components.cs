// Engine stand-in (not Unity): the components the game's scripts use, as plain data with the
// little behaviour the jobs rest on. There is no physics simulation and no renderer: positions move
// only when a script or the host moves them, and drawing is kept as records (Host.Drawn).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }
    public enum PhysicMaterialCombine { Average, Minimum }
    public enum LightType { Directional, Point }
    public enum DepthTextureMode { None, Depth }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity;

        /// <summary>Changes the velocity at once, over one frame's time for Force and Acceleration.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            float scale = mode == ForceMode.Force ? Time.deltaTime / mass
                : mode == ForceMode.Acceleration ? Time.deltaTime
                : mode == ForceMode.Impulse ? 1 / mass : 1;
            velocity += force * scale;
        }
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction, staticFriction, dynamicFriction2, staticFriction2, bounciness;
        public Vector3 frictionDirection2;
        public PhysicMaterialCombine frictionCombine, bounceCombine;
    }

    /// <summary>A box of the given size around its transform's position (size is the stand-in's own).</summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public PhysicMaterial material;

        public Bounds bounds => new Bounds(transform.position, size);

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody) return t.rigidbody;
                return null;
            }
        }
    }

    public class CapsuleCollider : Collider { }

    /// <summary>isGrounded is set by the host, which plays the physics' part.</summary>
    public class WheelCollider : Collider
    {
        public float suspensionDistance, steerAngle, motorTorque, brakeTorque;
        public bool isGrounded;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>The nearest active collider whose bounds the ray enters within the distance;
        /// colliders the ray starts inside are not hit. The hit names the collider's rigidbody's
        /// transform where it has one.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            hit = default;
            float best = distance;
            Vector3 d = direction.normalized;
            foreach (Collider c in GameObject.LiveComponents().OfType<Collider>())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float near = 0, far = best;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far)
                    && Slab(origin.z, d.z, b.min.z, b.max.z, ref near, ref far))
                {
                    best = near;
                    hit = new RaycastHit { transform = c.attachedRigidbody ? c.attachedRigidbody.transform : c.transform, distance = near };
                }
            }
            return hit.transform != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (System.Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
            return near <= far;
        }
    }

    public class AudioClip : Object
    {
        public float length;
        public bool isReadyToPlay = true;
    }

    /// <summary>Plays nothing; it is playing until the clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float playingUntil = -1;

        public bool isPlaying => Time.time < playingUntil;
        public void Play() => playingUntil = Time.time + clip.length;
        public void PlayOneShot(AudioClip clip, float volumeScale) => playingUntil = System.Math.Max(playingUntil, Time.time + clip.length);
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
    }

    public class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : default;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class TextMesh : Component
    {
        public Color color = Color.white;
    }

    /// <summary>A screen-space texture: its rect is transform.position scaled by the screen, plus pixelInset.</summary>
    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;

        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position;
            var rect = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
            return rect.Contains(screenPosition);
        }
    }

    public class GUIStyle { }

    /// <summary>What OnGUI or OnDrawGizmos drew: a text or texture name in a rect under a GUI matrix,
    /// or a gizmo line (from, to) or wire sphere (from, with radius).</summary>
    public struct Drawing
    {
        public string what;
        public Rect rect;
        public Matrix4x4 matrix;
        public Vector3 from, to;
        public float radius;
    }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void Label(Rect position, string text, GUIStyle style) =>
            Host.Drawn.Add(new Drawing { what = text, rect = position, matrix = matrix });

        public static void DrawTexture(Rect position, Texture image) =>
            Host.Drawn.Add(new Drawing { what = image?.name, rect = position, matrix = matrix });
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivot)
        {
            float c = (float) System.Math.Cos(angle * Mathf.Deg2Rad), s = (float) System.Math.Sin(angle * Mathf.Deg2Rad);
            var turn = new Matrix4x4 { m00 = c, m01 = -s, m10 = s, m11 = c, m03 = pivot.x - c * pivot.x + s * pivot.y, m13 = pivot.y - s * pivot.x - c * pivot.y };
            GUI.matrix = turn * GUI.matrix;
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) => Host.Gizmos.Add(new Drawing { what = "line", from = from, to = to });
        public static void DrawWireSphere(Vector3 center, float radius) => Host.Gizmos.Add(new Drawing { what = "sphere", from = center, radius = radius });
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}
