// Stand-in for the Unity engine (namespace UnityEngine, Unity 4 era API): objects, components, math, input,
// time, random, resources, player prefs and the component placeholders. Only the members that the game's
// scripts call, written from those calls. Nothing of Unity runs here; Engine.cs runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Plain reference equality: a destroyed object does not Equal null in this stub, whereas
        /// Unity's Equals treats it as null in the same way as ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Only a GameObject can be cloned here; any other Object, such as a component, fails the
        /// cast and throws, whereas Unity also instantiates components by cloning their GameObject.
        /// </summary>
        public static Object Instantiate(Object original) => Engine.Clone((GameObject)original);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, prefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => Engine.SetActive(this, value);
        public bool CompareTag(string t) => tag == t;
        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        // Only active objects are searched, the object itself first, then its children depth first.
        public T GetComponentInChildren<T>() where T : class
        {
            T found = activeInHierarchy ? GetComponent<T>() : null;
            for (int i = 0; found == null && i < transform.children.Count; i++)
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            return found;
        }

        public GameObject gameObject => this;
        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public Collider2D collider2D => GetComponent<Collider2D>();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that no object carries gives an empty array here, and FindGameObjectWithTag then
        /// gives null; Unity throws for a tag that is not defined in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        public AudioSource audio => GetComponent<AudioSource>();
        public Collider2D collider2D => GetComponent<Collider2D>();
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public Animation animation => GetComponent<Animation>();
        public Renderer renderer => GetComponent<Renderer>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public enum Space { World, Self }

    /// <summary>2D transform: rotation about z only; position, rotation and scale compose down the hierarchy.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 _euler;
        [NonSerialized] Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        static float Wrap(float z) => ((z % 360f) + 360f) % 360f;
        float Rotation => (_parent == null ? 0f : _parent.Rotation) + _euler.z;
        Vector3 Scale => _parent == null ? localScale : Vector3.Scale(_parent.Scale, localScale);

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        public Vector3 localEulerAngles
        {
            get => _euler;
            set { _euler = value; _euler.z = Wrap(value.z); }
        }
        public Vector3 eulerAngles
        {
            get => new Vector3(_euler.x, _euler.y, Wrap(Rotation));
            set => localEulerAngles = new Vector3(value.x, value.y, value.z - (_parent == null ? 0f : _parent.Rotation));
        }
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + Rotate(Vector3.Scale(_parent.Scale, localPosition), _parent.Rotation);
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 d = Rotate(value - _parent.position, -_parent.Rotation), s = _parent.Scale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }
        public Vector3 up => Rotate(new Vector3(0f, 1f, 0f), Rotation);

        // Like Unity's parent setter, the world position, rotation and scale are kept.
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 pos = position, euler = eulerAngles, scale = Scale;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                // When the parent is set to null, localScale is left unchanged, so the world scale
                // becomes localScale and is not kept, unlike Unity, which keeps the world scale on
                // unparenting too.
                if (_parent != null) { Vector3 s = _parent.Scale; localScale = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z); }
                eulerAngles = euler;
                position = pos;
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position = position + (relativeTo == Space.World ? translation : Rotate(translation, Rotation));
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0f, 1f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }

    /// <summary>Random numbers, seedable by the host: int max exclusive, float max inclusive.</summary>
    public static class Random
    {
        static System.Random _random = new System.Random();
        public static int seed { set => _random = new System.Random(value); }
        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(null, message?.ToString());
    }

    public enum KeyCode { None, Escape }

    /// <summary>Pointer and keys, fed by the host; presses and key-ups last one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool _held, _down;
        static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
        /// <summary>
        /// Only button 0 is modelled: GetMouseButton and GetMouseButtonDown give false for any
        /// other button, while Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && _held;
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        public static bool GetKeyUp(KeyCode key) => _keysUp.Contains(key);

        public static void Touch(Vector3 screenPosition) { _down |= !_held; _held = true; mousePosition = screenPosition; }
        public static void Release() => _held = false;
        public static void Key(KeyCode key) => _keysUp.Add(key);
        internal static void EndFrame() { _down = false; _keysUp.Clear(); }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        public static void Quit() => Engine.quit = true;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => Engine.layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    /// <summary>Strings kept in a file (key=value a line), written on each set.</summary>
    public static class PlayerPrefs
    {
        static string _path = "playerprefs.txt";
        static Dictionary<string, string> _values;
        public static string path { get => _path; set { _path = value; _values = null; } }

        static Dictionary<string, string> Values => _values ??= File.Exists(_path)
            ? File.ReadAllLines(_path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(_path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal bool stopped;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Placeholders for art and sound: a name and, where the scripts read one, a length.
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool loop;
        public void Play() => Sound(clip);
        public void PlayOneShot(AudioClip oneShot) => Sound(oneShot);
        void Sound(AudioClip played)
        {
            if (volume > 0f && played != null) Engine.Print(gameObject, "[sound] " + played.name);
        }
    }

    public class AnimationState
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public Dictionary<string, float> clips = new Dictionary<string, float>();
        // A clip's end event: the message sent to the object's scripts when the clip has played through.
        public Dictionary<string, string> events = new Dictionary<string, string>();
        [NonSerialized] public string played;
        [NonSerialized] Coroutine _ending;

        // As in Unity, playing a clip that is still playing does not rewind it.
        public void Play(string animationName)
        {
            played = animationName;
            if (events.TryGetValue(animationName, out string message) && gameObject.activeInHierarchy && (_ending == null || _ending.stopped))
                _ending = Engine.StartCoroutine(this, End(message, clips[animationName]));
        }

        System.Collections.IEnumerator End(string message, float length)
        {
            yield return new WaitForSeconds(length);
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message);
        }
        public AnimationState this[string clipName] => clips.TryGetValue(clipName, out float length) ? new AnimationState { length = length } : null;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Triggers and bools are only recorded; no state machine runs and triggers are never
        /// consumed, unlike Unity's Animator, which plays states and resets a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string triggerName) => triggers.Add(triggerName);
        public void SetBool(string boolName, bool value) => bools[boolName] = value;
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startLifetime = 1f;
        [NonSerialized] public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    /// <summary>A box in world units around the object's position; rotation and scale are ignored.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Bounds bounds => new Bounds(transform.position, new Vector3(size.x, size.y));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    /// <summary>Orthographic camera of pixelWidth x pixelHeight pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 480, pixelHeight = 640;
        /// <summary>
        /// This takes the first active object tagged MainCamera and gives null if that object has
        /// no Camera, without checking enabled; Unity returns the first enabled Camera that is
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / pixelHeight;
            Vector3 c = transform.position;
            // The camera's rotation is ignored and z is passed through as given, whereas Unity
            // treats p.z as a distance in front of the camera and adds it to the camera's z.
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / pixelHeight;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + pixelWidth / 2f, (p.y - c.y) / unit + pixelHeight / 2f, p.z);
        }
    }
}
