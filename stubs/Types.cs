// Stand-in for the Unity engine and its packages, not the engine: the value types, components,
// physics, UI, TextMesh Pro, Cinemachine and Mathematics members that the scripts in src/ call.
using System.Text.Json;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude == 0 ? zero : this / magnitude;
        public override string ToString() => $"({x}, {y})";

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);

        public static float SignedAngle(Vector2 from, Vector2 to) =>
            MathF.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * 180 / MathF.PI;
    }

    public record struct Vector3(float x, float y, float z)
    {
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude == 0 ? zero : new(x / magnitude, y / magnitude, z / magnitude);
        public override string ToString() => $"({x}, {y}, {z})";

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>A 2D stand-in: only the turn about z, in degrees.</summary>
    public record struct Quaternion(float zAngle)
    {
        public static Quaternion identity => default;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public static class Random
    {
        /// <summary>
        /// NextSingle stays below 1, so maxInclusive is never returned, unlike Unity's float Range,
        /// which can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + System.Random.Shared.NextSingle() * (maxInclusive - minInclusive);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Fields = new() { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Fields);

        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, Fields); }
            catch (JsonException e) { throw new ArgumentException(e.Message, e); }
        }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;

        /// <summary>
        /// Changes velocity during the call, with Force mode scaled by Time.deltaTime. Unity
        /// applies forces in its next physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.deltaTime : 1);

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) =>
            angularVelocity += torque / mass * (mode == ForceMode2D.Force ? Time.deltaTime : 1);

        internal void Move()
        {
            transform.position += (Vector3)(velocity * Time.deltaTime);
            transform.Rotate(0, 0, angularVelocity * Time.deltaTime);
        }
    }

    public class Collider2D : Component { }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points;
    }

    public class Collision2D
    {
        public Vector2 relativeVelocity;
    }

    public class Joint2D : Component
    {
        public Vector2 reactionForce;
        public float breakForce;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Returns the colliders of every active object whose position lies within radius, ignoring
        /// collider shapes. Unity tests each collider's shape against the circle.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            EngineHost.objects.Where(g => g.activeInHierarchy && ((Vector2)g.transform.position - point).magnitude <= radius)
                .SelectMany(g => g.components.OfType<Collider2D>()).ToArray();
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;
        /// <summary>
        /// Settable here, while Unity's pixelHeight is read-only.
        /// </summary>
        public int pixelHeight = 1080;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        public void Emit(int count) => particleCount += count;
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Animator : Component
    {
        public string playing { get; private set; }
        public void Play(string stateName) => playing = stateName;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class GridLayoutGroup : Component
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.Component
    {
        public int Priority;
        public UnityEngine.Transform Follow;
    }
}

namespace Unity.Mathematics
{
    public static class math
    {
        public static float ceil(float x) => MathF.Ceiling(x);
        public static float abs(float x) => MathF.Abs(x);
    }
}
