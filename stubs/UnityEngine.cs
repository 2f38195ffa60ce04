// A plain stand-in for the Unity engine, not Unity itself: only the members that src/ and example/
// call, written from those callers, plus the engine's own part of running scripts (Engine below).
// Positions are 2D-minded: a child's position is its parent's plus its local position (parents are
// not scaled or turned here), and a box collider takes the size times its own object's scale.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
        static Object Live(Object obj) => obj is null || obj.destroyed ? null : obj;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Clones the object with its children and components; references inside the clone point at
        /// the clone's own parts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = original.Clone(null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var component in map.Values.OfType<Component>())
                foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(component) is Object value && map.TryGetValue(value, out var own))
                        field.SetValue(component, own);
            Engine.Wake(clone);
            return clone;
        }

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public int layer;

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Unity sends OnEnable and OnDisable when the active state changes. Here only Awake
            // runs, for scripts not yet woken, and nothing is sent on deactivation.
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Add(new T());
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name) { layer = layer, activeSelf = activeSelf };
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.rotation = transform.rotation;
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var copy = (Component)component.Copy();
                if (copy is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                map[component] = clone.Add(copy);
            }
            foreach (var child in transform.children)
                child.gameObject.Clone(clone.transform, map);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        // Messages are found by name, public or not, as the engine sends them.
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Setting it keeps the local position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right => new Vector2(1, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 back => new Vector3(0, 0, -1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static Quaternion identity => new Quaternion { w = 1 };

        /// <summary>
        /// The axis is taken as unit length.
        /// </summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * System.MathF.PI / 360;
            float sin = System.MathF.Sin(half);
            return new Quaternion { x = axis.x * sin, y = axis.y * sin, z = axis.z * sin, w = System.MathF.Cos(half) };
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)System.MathF.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The max is excluded.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        /// <summary>
        /// Log output goes to standard error with a "Warning: " or "Error: " prefix, rather than to
        /// Unity's console, so it stays apart from the screen text on standard output.
        /// </summary>
        public static void Log(object message) => System.Console.Error.WriteLine(message);
        public static void LogWarning(object message) => System.Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => System.Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>
    /// A bit mask of layers.
    /// </summary>
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>
    /// Orthographic: orthographicSize is half the view's height in world units.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The view is fixed at 1600 by 900 pixels, whereas Unity reads these sizes from the screen
        /// or render target.
        /// </summary>
        public int pixelWidth = 1600;
        public int pixelHeight = 900;

        /// <summary>
        /// The first active Camera found counts as main here, while Unity takes the first enabled
        /// camera tagged "MainCamera".
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        float HalfWidth => orthographicSize * pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position +
            new Vector3((point.x / pixelWidth * 2 - 1) * HalfWidth, (point.y / pixelHeight * 2 - 1) * orthographicSize, point.z);

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var local = point - transform.position;
            return new Vector3((local.x / HalfWidth + 1) / 2 * pixelWidth, (local.y / orthographicSize + 1) / 2 * pixelHeight, local.z);
        }
    }

    /// <summary>
    /// The mouse state for a frame, set by the host.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool wasHeld;

        /// <summary>
        /// Only button 0 is tracked, and buttons 1 and 2 always return false, whereas Unity reports
        /// the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && wasHeld;
    }

    public class Collider : Component
    {
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Vector2 min, Vector2 max)
        {
            Vector2 centre = transform.position;
            float halfX = size.x * transform.localScale.x / 2;
            float halfY = size.y * transform.localScale.y / 2;
            return min.x <= centre.x + halfX && max.x >= centre.x - halfX && min.y <= centre.y + halfY && max.y >= centre.y - halfY;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => OverlapArea(point, point, layerMask);

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            var min = new Vector2(System.Math.Min(pointA.x, pointB.x), System.Math.Min(pointA.y, pointB.y));
            var max = new Vector2(System.Math.Max(pointA.x, pointB.x), System.Math.Max(pointA.y, pointB.y));
            // Only BoxCollider2D shapes are tested, without rotation, and the first match in
            // object order wins; Unity tests every Collider2D shape.
            return Engine.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)
                .SelectMany(o => o.components).OfType<BoxCollider2D>().FirstOrDefault(c => c.Overlaps(min, max));
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        float playedUntil;

        /// <summary>
        /// True while a clip played by PlayOneShot lasts.
        /// </summary>
        public bool isPlaying => Engine.time < playedUntil;

        /// <summary>
        /// volumeScale is ignored and nothing is heard; the call only marks the clip as playing for
        /// its length.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => playedUntil = Engine.time + clip.length;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>
    /// Plays its clip.
    /// </summary>
    public class Animation : Component
    {
        public AnimationClip clip;
        float playedUntil;

        public bool isPlaying => Engine.time < playedUntil;

        public void Play() => playedUntil = Engine.time + clip.length;
    }

    /// <summary>
    /// The engine's own part of running scripts: the scene's objects, the scenes the host builds, and
    /// the frame that sends the scripts their messages.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Each frame advances time by exactly 0.1 seconds, whereas Unity's frame time varies.
        /// </summary>
        public const float deltaTime = 0.1f;

        public static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string sceneName;
        public static float time;

        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static string pendingScene;
        internal static bool loading;
        static GameObject mouseOver;

        /// <summary>
        /// Destroys the scene's objects and builds the named scene; its objects wake once all are
        /// built, as when the engine loads a scene file, and what they destroy goes before the first
        /// frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (var obj in objects.ToList())
                Kill(obj);
            destroys.Clear();
            sceneName = name;
            loading = true;
            scenes[name]();
            loading = false;
            foreach (var obj in objects.ToList())
                Wake(obj);
            Sweep();
        }

        /// <summary>
        /// Awake, once, for the scripts of an object now active in the hierarchy and of its children;
        /// while a scene is built, the scene waits until all of it is built.
        /// </summary>
        internal static void Wake(GameObject obj)
        {
            if (loading || !obj.activeInHierarchy)
                return;
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                behaviour.Send("Awake");
            }
            foreach (var child in obj.transform.children.ToList())
                Wake(child.gameObject);
        }

        /// <summary>
        /// Time moves on; Start for new scripts; mouse messages; Update; then delayed destroys and a
        /// queued scene load.
        /// </summary>
        public static void Frame()
        {
            time += deltaTime;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in live.Where(b => b.awoken && !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }

            // The pointer is tested against colliders on every layer, and only OnMouseExit,
            // OnMouseOver and OnMouseDown are sent. Unity also sends OnMouseEnter, OnMouseDrag,
            // OnMouseUp and OnMouseUpAsButton, and skips the Ignore Raycast layer.
            var hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), ~0)?.gameObject;
            if (mouseOver != null && mouseOver != hit)
                Send(mouseOver, "OnMouseExit");
            mouseOver = hit;
            if (hit != null)
            {
                Send(hit, "OnMouseOver");
                if (Input.GetMouseButtonDown(0))
                    Send(hit, "OnMouseDown");
            }

            foreach (var behaviour in live.Where(b => b.started && b.gameObject.activeInHierarchy))
                behaviour.Send("Update");

            Input.wasHeld = Input.mouseHeld;
            Sweep();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static void Send(GameObject obj, string message)
        {
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(message);
        }

        /// <summary>
        /// Destroys the objects and components that are due.
        /// </summary>
        static void Sweep()
        {
            foreach (var destroy in destroys.Where(d => d.due <= time).ToList())
            {
                destroys.Remove(destroy);
                if (destroy.obj is Component component)
                    Remove(component);
                else
                    Kill((GameObject)destroy.obj);
            }
        }

        static void Remove(Component component)
        {
            if (component.destroyed)
                return;
            if (component is MonoBehaviour behaviour && behaviour.awoken)
                behaviour.Send("OnDestroy");
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        static void Kill(GameObject obj)
        {
            if (obj.destroyed)
                return;
            foreach (var child in obj.transform.children.ToList())
                Kill(child.gameObject);
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                behaviour.Send("OnDestroy");
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            obj.transform.parent = null;
            objects.Remove(obj);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect after the current frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        System.Action calls;

        public void AddListener(System.Action call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}
