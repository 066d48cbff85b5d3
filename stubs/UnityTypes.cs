// Stand-in for the Unity engine's value types, components and services (the engine itself can't be had here).
// Only the members the game's scripts call: maths, camera, a plain 2D physics step, renderers, UI, input, prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 up => new Vector2(0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0 ? this / magnitude : zero;
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color red => new Color(1, 0, 0);
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public struct Rect { public Rect(float x, float y, float width, float height) { } }

    public static class Mathf {
        public static int RoundToInt(float f) => (int)MathF.Round(f, MidpointRounding.ToEven);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random {
        internal static System.Random rng = new System.Random(1);
        public static int Range(int min, int max) => rng.Next(min, max);
        public static float value => (float)rng.NextDouble();
    }

    public static class Time {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug { public static void Log(object message) => Engine.Output(message?.ToString()); }

    public static class Screen {
        public static int width => 1080;
        public static int height => 1920;
    }

    public class AsyncOperation { public bool isDone { get; internal set; } }

    public class AnimationCurve {
        float t0, v0, t1, v1;
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
        public float Evaluate(float t) => v0 + (v1 - v0) * Mathf.Clamp((t - t0) / (t1 - t0), 0f, 1f);
    }

    /// <summary>Orthographic camera: viewport (0..1) spans 2 × orthographicSize in height, at the screen's aspect.</summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5f;
        float Height => 2f * orthographicSize;
        float Width => Height * Screen.width / Screen.height;

        public Vector3 ViewportToWorldPoint(Vector3 v) {
            var c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * Width, c.y + (v.y - 0.5f) * Height, c.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w) {
            var c = transform.position;
            return new Vector3((w.x - c.x) / Width + 0.5f, (w.y - c.y) / Height + 0.5f, w.z - c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w) {
            var v = WorldToViewportPoint(w);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public static class Input {
        internal static bool held;
        internal static int downFrame;
        public static Vector3 mousePosition;
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => held && downFrame == Time.frameCount;
    }

    /// <summary>PlayerPrefs kept as key=value lines in a file (PLAYERPREFS, or playerprefs.txt here).</summary>
    public static class PlayerPrefs {
        static Dictionary<string, string> values;
        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        static Dictionary<string, string> Values => values ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Where(l => l.Contains('=')).ToDictionary(l => l.Split('=')[0].Trim(), l => l.Split('=')[1].Trim())
            : new Dictionary<string, string>();
        internal static void Reload() => values = null;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => (int)GetFloat(key, defaultValue);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void Save() => File.WriteAllLines(Path, Values.Select(kv => $"{kv.Key}={kv.Value}"));
    }

    public static class LayerMask {
        static readonly List<string> names = new List<string> { "Default" };
        public static int NameToLayer(string layerName) {
            if (!names.Contains(layerName)) names.Add(layerName);
            int i = names.IndexOf(layerName);
            return i == 0 ? 0 : i + 7;
        }
    }

    public class Sprite : Object { }
    public class Renderer : Behaviour {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class MeshRenderer : Renderer { }
    public class TextMesh : Component { public string text; }
    public class ParticleSystem : Component { }

    public class AudioSource : Behaviour {
        public bool isPlaying;
        public void Play() { isPlaying = true; Engine.Output($"[sound] {name}"); }
        public void Stop() { if (isPlaying) Engine.Output($"[sound stop] {name}"); isPlaying = false; }
    }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
    public enum TextAnchor { UpperLeft }
    public static class GUI { public static void Label(Rect position, string text, GUIStyle style) => Engine.Label = text; }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HideInInspector : Attribute { }

    public class Rigidbody2D : Component { public Vector2 velocity; }
    public class Collision2D { public GameObject gameObject; }

    public class Collider2D : Behaviour {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Extents => Vector2.zero;
        internal Vector2 Center => (Vector2)transform.position + new Vector2(offset.x * transform.lossyScale.x, offset.y * transform.lossyScale.y);
    }
    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extents => new Vector2(Mathf.Abs(size.x * transform.lossyScale.x), Mathf.Abs(size.y * transform.lossyScale.y)) * 0.5f;
    }
    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
        internal override Vector2 Extents {
            get { float r = radius * Math.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y)); return new Vector2(r, r); }
        }
    }

    /// <summary>A plain overlap step: bodies move by their velocity, then each body is checked against every
    /// collider without a body. Triggers raise OnTriggerEnter2D; solid pairs push the body out, bounce it
    /// and raise OnCollisionEnter2D, once when the overlap begins.</summary>
    public static class Physics2D {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt) {
            var all = Engine.objects.Where(g => g.Live && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in all.ToArray()) {
                var rb = a.GetComponent<Rigidbody2D>();
                if (rb == null || !a.isActiveAndEnabled) continue;
                a.transform.position += (Vector3)(rb.velocity * dt);
                foreach (var b in all) {
                    if (b.gameObject == a.gameObject || b.GetComponent<Rigidbody2D>() != null) continue;
                    if (!a.isActiveAndEnabled || !b.isActiveAndEnabled) continue;
                    Vector2 d = a.Center - b.Center, ea = a.Extents, eb = b.Extents;
                    float ox = ea.x + eb.x - Mathf.Abs(d.x), oy = ea.y + eb.y - Mathf.Abs(d.y);
                    if (ox <= 0 || oy <= 0) continue;
                    now.Add((a, b));
                    bool fresh = !contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger) {
                        if (fresh) { a.gameObject.SendMessage("OnTriggerEnter2D", b); b.gameObject.SendMessage("OnTriggerEnter2D", a); }
                        continue;
                    }
                    var v = rb.velocity;
                    if (ox < oy) {
                        float s = d.x < 0 ? -1 : 1;
                        a.transform.position += new Vector3(ox * s, 0);
                        if (v.x * s < 0) v.x = -v.x;
                    } else {
                        float s = d.y < 0 ? -1 : 1;
                        a.transform.position += new Vector3(0, oy * s);
                        if (v.y * s < 0) v.y = -v.y;
                    }
                    rb.velocity = v;
                    if (fresh) {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            contacts = now;
        }
    }
}

namespace UnityEngine.Events {
    public class UnityEvent {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
        public Color color = Color.white;
    }
    public class Button : Behaviour { public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent(); }
}
