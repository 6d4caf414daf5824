// Stand-in for the Unity engine (UnityEngine): only what the game's scripts call, plus Engine, the
// host's part (frames, scene loads, keys). Unity itself is not rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null) return b.destroyed;
            if (b is null) return a.destroyed;
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// This checks only each object's own active flag, so a component under an inactive parent
        /// is found here; Unity skips objects that are inactive in the hierarchy.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The copy gets the original's name, layer, active flag and children but no components,
        /// unlike Unity, which also copies every component and its field values.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = clone(original);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject clone(GameObject original)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            copy.SetActive(original.activeSelf);
            foreach (Transform child in original.transform)
                clone(child.gameObject).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, while Unity defers it to the end of the frame. A
        /// destroyed component also stays on its object, where GetComponent still finds it, whereas
        /// Unity removes it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                GameObject.all.Remove(go);
                foreach (Transform child in go.transform) Destroy(child.gameObject);
                go.transform.parent = null;
                foreach (Component c in go.components) c.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public int layer;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        /// <summary>
        /// Only this object's own scripts are woken or disabled here. Unity also goes through the
        /// object's active children, and doesn't wake scripts that sit under an inactive parent.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (value) behaviour.enable();
                else behaviour.send("OnDisable");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf) (component as MonoBehaviour)?.enable();
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        bool awoken;
        internal bool started;

        internal void enable()
        {
            if (!awoken)
            {
                awoken = true;
                send("Awake");
            }
            send("OnEnable");
        }

        // As in Unity, a script's exception is logged and the other scripts go on.
        internal void send(string method)
        {
            try
            {
                GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = MathF.Atan2(d.x, d.z) / 2, pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) / 2;
            rotation = new Quaternion(MathF.Cos(yaw) * MathF.Sin(pitch), MathF.Sin(yaw) * MathF.Cos(pitch),
                -MathF.Sin(yaw) * MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float radians = angle * MathF.PI / 180, cos = MathF.Cos(radians), sin = MathF.Sin(radians);
            Vector3 k = axis * (1 / axis.magnitude), v = position - point;
            var cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            position = point + v * cos + cross * sin + k * (dot * (1 - cos));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return MathF.Sqrt(x * x + y * y); } }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float distance = Distance(target, current);
            if (distance <= maxDistanceDelta) return target;
            Vector2 d = target - current;
            return new Vector2(current.x + d.x / distance * maxDistanceDelta, current.y + d.y / distance * maxDistanceDelta);
        }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
        public override string ToString() { return $"({x:0.0}, {y:0.0}, {z:0.0})"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0, 1); }
        public static int CeilToInt(float f) { return (int)MathF.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public enum KeyCode { W }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.heldKeys.Contains(key); }
    }

    public class WheelCollider : Component
    {
        public float motorTorque;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;
        /// <summary>
        /// Play only sets isPlaying, and nothing clears it. Unity plays the clip, and isPlaying
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    /// <summary>
    /// Values live in memory for the process and are never written to disk, unlike Unity, which
    /// keeps them between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class QualitySettings
    {
        static int level;
        /// <summary>
        /// Only the index is kept here; Unity applies that quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Application
    {
        public static string lastURL;
        /// <summary>
        /// The URL is only recorded here; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { lastURL = url; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>The host's part: it launches the game, runs frames and holds keys.</summary>
    public static class Engine
    {
        internal class Call
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
        }

        internal static List<Call> invokes = new List<Call>();
        internal static HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static Action<int> buildScene;

        /// <summary>A new start of the game: nothing of the last run stays but PlayerPrefs.</summary>
        public static void launch(Action<int> sceneBuilder)
        {
            foreach (var go in GameObject.all.ToList()) Object.Destroy(go);
            invokes.Clear();
            heldKeys.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            buildScene = sceneBuilder;
            SceneManager.load(0);
        }

        public static void frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var behaviour in activeBehaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.send("Start");
            }
            foreach (var behaviour in activeBehaviours()) behaviour.send("Update");
            foreach (var call in invokes.ToList())
            {
                if (call.target.destroyed) invokes.Remove(call);
                else if (call.due <= Time.time)
                {
                    if (call.rate > 0) call.due += call.rate;
                    else invokes.Remove(call);
                    call.target.send(call.method);
                }
            }
            if (SceneManager.pending >= 0) SceneManager.load(SceneManager.pending);
        }

        public static void holdKey(KeyCode key, bool held)
        {
            if (held) heldKeys.Add(key);
            else heldKeys.Remove(key);
        }

        static List<MonoBehaviour> activeBehaviours()
        {
            return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();
        }

        internal static bool kept(GameObject go)
        {
            return go.transform.parent == null ? go.kept : kept(go.transform.parent.gameObject);
        }
    }
}
