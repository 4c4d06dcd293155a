// Stand-in for the Unity engine (UnityEngine with its SceneManagement, Rendering, Events and Video
// namespaces): only the members the game's scripts call, behaving as Unity does where they depend on it.
// Rendering parts keep state only, physics is plain (gravity, forces, sphere triggers), and Engine is
// the host's side of it (the editor or player): it registers scenes and prefabs and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.dead;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives just the name, unlike Unity, which appends the object's type in parentheses.
        /// </summary>
        public override string ToString() => name;
        internal Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Engine.Clone(original as GameObject ?? (original as Component).gameObject, parent)[original];
        }

        public static void Destroy(Object obj)
        {
            if (obj is not null) Engine.destroyed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.Live().SelectMany(g => ((IEnumerable<Object>)g.components).Prepend(g)).Where(type.IsInstanceOfType).ToArray();
            var result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset;
        bool active = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.go.activeInHierarchy);
        internal bool InScene => !dead && (transform.parentT is null ? !asset : transform.parentT.go.InScene);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.AwakeAll();
            else Engine.StopRoutines(transform);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            void Walk(Transform t)
            {
                if (!t.go.activeInHierarchy) return;
                found.AddRange(t.go.components.OfType<T>());
                foreach (var child in t.children) Walk(child);
            }
            Walk(transform);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { go = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            Engine.AwakeAll();
            return component;
        }

        /// <summary>
        /// Compares the whole name only, unlike Unity, which also accepts a slash-separated path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

        /// <summary>
        /// A message that no behaviour on the object defines is silently dropped in this stub,
        /// unlike Unity, whose default SendMessage logs an error when no receiver exists.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName, value == null ? new object[0] : new[] { value });
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;

        public Transform GetChild(int index) =>
            index >= 0 && index < children.Count ? children[index] : throw new IndexOutOfRangeException("Transform child out of bounds");

        public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT is null ? value
                : Vector3.Scale(Inverse(parentT.lossyScale), Quaternion.Inverse(parentT.rotation) * (value - parentT.position));
        }

        static Vector3 Inverse(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Attach(parent);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            localScale = Vector3.Scale(scale, Inverse(parent is null ? Vector3.one : parent.lossyScale));
        }

        internal void Attach(Transform parent)
        {
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v.normalized * max : v;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Clamp01(float value) => Clamp(value, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float PingPong(float t, float length)
        {
            t -= (float)Math.Floor(t / (length * 2)) * length * 2;
            return length - Math.Abs(t - length);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 in this stub, unlike Unity, where it is the measured duration of each
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, unlike Unity, which reports the real screen or
        /// window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        /// <summary>
        /// Only stored here; unlike Unity, the host's frame loop never reads it to pace frames.
        /// </summary>
        public static int targetFrameRate { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Writes exactly as Log does, unlike Unity, which marks the message as an error in its
        /// console.
        /// </summary>
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { None, Space, A, C, H, I, L, M, P, R }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool button, buttonDown;
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// True only in the single frame after PressKey, just like GetKeyDown, unlike Unity, where
        /// GetKey stays true for every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only button 0 is modelled, so every other index gives false, unlike Unity, which tracks
        /// each mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int index) => index == 0 && buttonDown;
        public static bool GetMouseButton(int index) => index == 0 && button;

        /// <summary>Host: the key counts as pressed and held for the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);

        /// <summary>Host: the mouse button state for the next frame.</summary>
        public static void SetMouseButton(bool held)
        {
            buttonDown = held && !button;
            button = held;
        }

        internal static void EndFrame()
        {
            keys.Clear();
            buttonDown = false;
        }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only, unlike Unity, which saves them so they survive a
        /// restart.
        /// </summary>
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;

        /// <summary>
        /// Finishes at once with progress 1, unlike Unity, where an asynchronous load completes
        /// over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object =>
            new ResourceRequest { asset = Load(path) as T, isDone = true, progress = 1 };

        /// <summary>Host: a prefab kept out of the scene and handed out under this path.</summary>
        public static void Register(string path, GameObject prefab)
        {
            Engine.MakePrefab(prefab);
            assets[path] = prefab;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(string name) { this.name = name; }
        public void SetColor(string property, Color color) => colors[property] = color;
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.black;
        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public class Mesh : Object { }

    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        Mesh shared, instance;

        /// <summary>As in Unity, reading it hands out this filter's own copy, "&lt;name&gt; Instance".</summary>
        public Mesh mesh
        {
            get => instance ?? (shared is null ? null : instance = new Mesh { name = shared.name + " Instance" });
            set { shared = value; instance = null; }
        }
    }

    public class MeshRenderer : Component
    {
        /// <summary>
        /// Returns the assigned material itself, unlike Unity, where reading material hands back a
        /// copy owned by this renderer.
        /// </summary>
        public Material material { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
    }

    public class ParticleSystemRenderer : Component
    {
        public Material material { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only flips the flag; unlike Unity, no particles are emitted, and a non-looping system
        /// never stops on its own.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        /// <summary>
        /// Takes the first live object tagged MainCamera without checking whether its camera is
        /// enabled, unlike Unity, which looks only at enabled cameras.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only logs a line; unlike Unity, no sound plays.
        /// </summary>
        public void Play() => Debug.Log("AudioSource " + name + ": play");
    }

    public class Animation : Behaviour
    {
        float end = -1;
        /// <summary>Host: the length of this object's clips, in seconds.</summary>
        public float length = 1;
        public string clip { get; private set; }
        public bool isPlaying => Time.time < end;
        public bool Play() => Play("default");

        /// <summary>
        /// Accepts any clip name and always returns true, with every clip lasting the same host-set
        /// length, unlike Unity, which returns false for a clip it does not have.
        /// </summary>
        public bool Play(string animation)
        {
            clip = animation;
            end = Time.time + length;
            return true;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, (float length, string method)> clips = new Dictionary<string, (float, string)>();
        public string lastTrigger { get; private set; }

        /// <summary>Host: the clip a trigger plays, and the animation event sent to this object at its end.</summary>
        public void SetClip(string trigger, float length, string eventMethod) => clips[trigger] = (length, eventMethod);

        /// <summary>
        /// Only a trigger registered with SetClip does anything: after the clip's length it sends
        /// the event method, and nothing else is animated, unlike Unity, which drives the
        /// controller's state machine.
        /// </summary>
        public void SetTrigger(string name)
        {
            lastTrigger = name;
            if (enabled && clips.TryGetValue(name, out var clip))
                Engine.timers.Add((Time.time + clip.length, this, () => gameObject.SendMessage(clip.method)));
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>
    /// Bodies here move exactly once per 0.02 s frame and never collide with one another, unlike
    /// Unity, which can run several or no physics steps per frame and resolves contacts.
    /// </summary>
    public class Rigidbody : Component
    {
        internal Vector3 acceleration;
        internal Vector3? movePosition;
        internal Quaternion? moveRotation;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1;
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Force) acceleration += force / mass;
            else if (mode == ForceMode.Acceleration) acceleration += force;
            else if (mode == ForceMode.Impulse) velocity += force / mass;
            else velocity += force;
        }

        public void MovePosition(Vector3 position) => movePosition = position;
        public void MoveRotation(Quaternion rotation) => moveRotation = rotation;
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        /// <summary>
        /// Any collider that is not a sphere counts as a single point, so it can only touch
        /// spheres, unlike Unity, which uses each collider's real shape.
        /// </summary>
        internal virtual float WorldRadius => 0;

        internal Rigidbody Body
        {
            get
            {
                for (var t = transform; t is not null; t = t.parentT)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Collision { }

    /// <summary>
    /// The host's side of the engine: scene loading, prefabs and the frame loop. One frame is 0.02 s:
    /// Start, FixedUpdate, physics, Start, Update, animation events, coroutines, end of frame
    /// (WaitForEndOfFrame, the destroys, then a scene load asked for during the frame: build, Awake, Start,
    /// the destroys those asked for).
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(float at, Behaviour owner, Action action)> timers = new List<(float, Behaviour, Action)>();
        internal static List<Object> destroyed = new List<Object>();
        internal static int scene = -1, pendingScene = -1;
        internal static string sceneName = "";
        internal static AsyncOperation pendingLoad;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static bool building = true;
        static int frame;

        /// <summary>Host: builds the scene of a build index and returns its name.</summary>
        public static Func<int, string> sceneBuilder;

        /// <summary>Host: keeps an object and its children out of the scene, as a prefab asset.</summary>
        public static void MakePrefab(GameObject prefab) => prefab.asset = true;

        public static void Frame()
        {
            Time.time = frame++ * Time.deltaTime;
            building = false;
            RunStarts();
            Send("FixedUpdate");
            StepPhysics();
            RunStarts();
            Send("Update");
            foreach (var timer in timers.Where(t => t.at <= Time.time + 1e-4f).ToList())
            {
                timers.Remove(timer);
                if (timer.owner && timer.owner.enabled && timer.owner.go.activeInHierarchy) Guard(timer.action);
            }
            Resume(false);
            Resume(true);
            FlushDestroyed();
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                if (pendingLoad != null && pendingLoad.progress < 0.9f) pendingLoad.progress = Math.Min(0.9f, pendingLoad.progress + 0.3f);
                else LoadPending();
            }
        }

        /// <summary>Prints an exception as Unity's console does; the frame goes on.</summary>
        public static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.dead && g.activeInHierarchy && g.InScene);

        static void LoadPending()
        {
            foreach (var g in objects.Where(g => g.transform.parentT is null && g.InScene).ToList()) Kill(g);
            Sweep();
            contacts.Clear();
            timers.Clear();
            scene = pendingScene;
            pendingScene = -1;
            if (pendingLoad != null)
            {
                pendingLoad.progress = 1;
                pendingLoad.isDone = true;
                pendingLoad = null;
            }
            building = true;
            sceneName = sceneBuilder(scene);
            building = false;
            AwakeAll();
            RunStarts();
            FlushDestroyed();
        }

        static void Kill(GameObject g)
        {
            g.dead = true;
            foreach (var c in g.components) c.dead = true;
            foreach (var child in g.transform.children) Kill(child.go);
        }

        static void Sweep()
        {
            objects.RemoveAll(g => g.dead);
            behaviours.RemoveAll(b => b.dead);
            routines.RemoveAll(r => r.done || r.owner.dead);
        }

        static void FlushDestroyed()
        {
            var list = destroyed.ToList();
            destroyed.Clear();
            foreach (var o in list)
            {
                if (o is GameObject g)
                {
                    g.transform.Attach(null);
                    Kill(g);
                }
                else if (o is Component c && !(c is Transform))
                {
                    c.dead = true;
                    c.go.components.Remove(c);
                }
                else if (!(o is Component)) o.dead = true;
            }
            Sweep();
        }

        internal static void AwakeAll()
        {
            if (building) return;
            foreach (var b in behaviours.ToList())
                if (!b.awoken && !b.dead && b.go.activeInHierarchy && b.go.InScene)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
        }

        static void RunStarts()
        {
            foreach (var b in behaviours.ToList())
                if (b.awoken && !b.started && !b.dead && b.enabled && b.go.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        static void Send(string message)
        {
            foreach (var b in behaviours.ToList())
                if (b.started && !b.dead && b.enabled && b.go.activeInHierarchy) Call(b, message);
        }

        static MethodInfo Method(Type type, string name, int arguments)
        {
            if (methods.TryGetValue((type, name, arguments), out var found)) return found;
            for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            return methods[(type, name, arguments)] = found;
        }

        /// <summary>Sends a message by name, as Unity does: private methods too, and none is no error.</summary>
        internal static void Call(MonoBehaviour target, string message, params object[] arguments)
        {
            var method = Method(target.GetType(), message, arguments.Length);
            if (method == null) return;
            try { method.Invoke(target, arguments); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Report(e);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in routines.ToList())
            {
                if (c.done) continue;
                if (c.owner.dead || !c.owner.go.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && c.frame == frame) continue;
                if (c.wait is WaitForSeconds && Time.time < c.until - 1e-4f) continue;
                if (c.wait is AsyncOperation op && !op.isDone) continue;
                Step(c);
            }
            routines.RemoveAll(c => c.done);
        }

        internal static void StopRoutines(Transform root)
        {
            foreach (var c in routines)
                for (var t = c.owner.go.transform; t is not null; t = t.parentT)
                    if (ReferenceEquals(t, root)) c.done = true;
        }

        internal static Dictionary<Object, Object> Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            void Copy(GameObject g)
            {
                map[g] = g.Copy();
                foreach (var c in g.components) map[c] = c.Copy();
                foreach (var child in g.transform.children) Copy(child.go);
            }
            Copy(source);
            foreach (var o in map.Values) Remap(o, map);
            var root = (GameObject)map[source];
            root.asset = false;
            root.name = source.name + "(Clone)";
            root.transform.parentT = null;
            root.transform.Attach(parent);
            foreach (var o in map.Values)
            {
                if (o is GameObject g) objects.Add(g);
                if (o is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                    behaviours.Add(b);
                }
            }
            AwakeAll();
            return map;
        }

        // Points every reference that led inside the original at the copy, as Unity's Instantiate does.
        static void Remap(Object o, Dictionary<Object, Object> map)
        {
            for (var t = o.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(o);
                    if (value is Object u)
                    {
                        if (map.TryGetValue(u, out var copy)) f.SetValue(o, copy);
                    }
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var n)) copy.SetValue(n, i);
                        f.SetValue(o, copy);
                    }
                    else if (value is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var e in list) copy.Add(e is Object x && map.TryGetValue(x, out var n) ? n : e);
                        f.SetValue(o, copy);
                    }
                }
        }

        static void StepPhysics()
        {
            var live = Live().ToList();
            foreach (var body in live.SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (body.movePosition is Vector3 p) body.transform.position = p;
                if (body.moveRotation is Quaternion q) body.transform.rotation = q;
                body.movePosition = null;
                body.moveRotation = null;
                if (!body.isKinematic)
                {
                    body.velocity += ((body.useGravity ? gravity : Vector3.zero) + body.acceleration) * Time.deltaTime;
                    body.transform.position += body.velocity * Time.deltaTime;
                }
                body.acceleration = Vector3.zero;
            }

            var colliders = live.SelectMany(g => g.components.OfType<Collider>())
                .Select(c => (c, at: c.transform.position, r: c.WorldRadius, body: c.Body, hears: Hears(c.go))).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if ((a.hears || b.hears) && (a.c.isTrigger || b.c.isTrigger) && (a.body is null || !ReferenceEquals(a.body, b.body))
                        && Vector3.Distance(a.at, b.at) < a.r + b.r)
                        now.Add((a.c, b.c));
                }
            var events = now.Select(p => (message: contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", p))
                .Concat(contacts.Where(p => !now.Contains(p)).Select(p => (message: "OnTriggerExit", p))).ToList();
            contacts = now;
            foreach (var (message, (a, b)) in events)
            {
                if (!Touchable(a) || !Touchable(b)) continue;
                foreach (var s in a.go.components.OfType<MonoBehaviour>().ToList()) Call(s, message, b);
                foreach (var s in b.go.components.OfType<MonoBehaviour>().ToList()) Call(s, message, a);
            }
        }

        static bool Touchable(Collider c) => !c.dead && c.go.activeInHierarchy && c.go.InScene;

        static bool Hears(GameObject g) => g.components.OfType<MonoBehaviour>().Any(b =>
            Method(b.GetType(), "OnTriggerEnter", 1) != null || Method(b.GetType(), "OnTriggerStay", 1) != null || Method(b.GetType(), "OnTriggerExit", 1) != null);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene, name = Engine.sceneName };

        /// <summary>The scene is swapped at the end of this frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
            Engine.pendingLoad = null;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
            return Engine.pendingLoad = new AsyncOperation();
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToList()) call();
        }
    }
}

namespace UnityEngine.Video { }
