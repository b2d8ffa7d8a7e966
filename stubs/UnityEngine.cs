// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI). The engine is not rebuilt:
// these are only the members that the game's scripts, the console example and the tests call, enough for the
// scripts to run as Unity runs them. Nothing is drawn and nothing is heard; Engine is the host's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>The host's side: scene builders, one call a frame, and the lines that prints, sounds and ads leave.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<string> Output = new List<string>();
        static readonly List<(MonoBehaviour owner, string method, int frame, float due, Action run)> pending =
            new List<(MonoBehaviour, string, int, float, Action)>();
        static int frameCount;
        internal static double sinceLoad;

        /// <summary>Empties the engine, as at the start of the program.</summary>
        public static void Reset()
        {
            foreach (var gameObject in Objects.ToList())
                gameObject.Destroy();
            pending.Clear();
            Output.Clear();
        }

        public static void Press(KeyCode key) => Input.down = key;

        /// <summary>
        /// Runs one frame: wakes and starts what is new, updates, then runs the due Invokes and coroutines.
        /// As an engine measures it, deltaTime is the step between two float readings of the time since the scene
        /// loaded, so that a script's sum of them reads that time.
        /// </summary>
        public static void Frame(double seconds)
        {
            float before = (float)sinceLoad;
            sinceLoad += seconds;
            Time.deltaTime = (float)sinceLoad - before;
            Time.time += Time.deltaTime;
            frameCount++;
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in Live<MonoBehaviour>().ToList())
                if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                    behaviour.Call("Update");
            foreach (var due in pending.Where(p => p.frame < frameCount && p.due <= Time.time).ToList())
            {
                pending.Remove(due);
                if (!due.owner.destroyed)
                    due.run();
            }
            Input.down = null;
        }

        /// <summary>The objects active in the hierarchy.</summary>
        public static IEnumerable<GameObject> Active => Objects.Where(o => o.activeInHierarchy);

        /// <summary>The components of type T on objects active in the hierarchy.</summary>
        internal static IEnumerable<T> Live<T>() => Active.SelectMany(o => o.components.OfType<T>());

        internal static void Later(MonoBehaviour owner, float seconds, Action run, string method = null) =>
            pending.Add((owner, method, frameCount, Time.time + seconds, run));

        internal static bool Invoking(MonoBehaviour owner, string method) => pending.Any(p => p.owner == owner && p.method == method);

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                Later(owner, routine.Current is WaitForSeconds wait ? wait.seconds : 0, () => Resume(owner, routine));
        }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object target) => target != null && !target.destroyed;

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.kept = true;

        /// <summary>
        /// Only the name with "(Clone)", the tag, the active state and the position are copied
        /// here; Unity's Instantiate also copies the components and children and applies the
        /// rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable message is sent here, unlike Unity, which sends them to
        /// behaviours when their object changes active state.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>This object first, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null && child.gameObject.activeSelf)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>An active object by name, or by a path such as "Parent/Child".</summary>
        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            var found = Engine.Active.FirstOrDefault(o => o.name == path[0]);
            foreach (var part in path.Skip(1))
                found = found?.transform.Find(part)?.gameObject;
            return found != null && found.activeInHierarchy ? found : null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Active.FirstOrDefault(o => o.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active.Where(o => o.tag == tag).ToArray();

        internal void Destroy()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Engine.Objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void print(object message) => Engine.Output.Add("print: " + message);

        public void Invoke(string methodName, float time) => Engine.Later(this, time, () => Call(methodName), methodName);

        public bool IsInvoking(string methodName) => Engine.Invoking(this, methodName);

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Children and a place; of the rotation only the turn about the y axis is kept.</summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        float turn;
        public Vector3 position;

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

        public Transform root => parent == null ? this : parent.root;
        public Vector3 eulerAngles => new Vector3(0, (turn % 360 + 360) % 360, 0);
        public Vector3 forward => new Vector3((float)Math.Sin(turn * Math.PI / 180), 0, (float)Math.Cos(turn * Math.PI / 180));

        public void Rotate(float xAngle, float yAngle, float zAngle) => turn += yAngle;

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; }

        /// <summary>Removes the scene's objects but those kept by DontDestroyOnLoad, then builds the named scene.</summary>
        public static void LoadLevel(string name)
        {
            foreach (var gameObject in Engine.Objects.Where(o => !o.transform.root.gameObject.kept).ToList())
                gameObject.Destroy();
            loadedLevelName = name;
            Engine.sinceLoad = 0;
            Engine.Scenes[name]();
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode? down;

        public static bool GetKeyDown(KeyCode key) => down == key;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? (int)value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var value) ? (string)value : string.Empty;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class AudioListener
    {
        /// <summary>
        /// Setting pause changes nothing here and AudioSource.isPlaying ignores it, whereas in
        /// Unity it pauses the audio.
        /// </summary>
        public static bool pause;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The upper bound is never returned here, whereas Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Sprite : Object { }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Component
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;
        float started;

        public bool isPlaying => playing != null && Time.time < started + clips[playing].length;

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        public AnimationClip GetClip(string name) => clips.GetValueOrDefault(name);
        public bool IsPlaying(string name) => isPlaying && playing == name;

        /// <summary>Starts the clip, unless it is already playing.</summary>
        public void Play(string animation)
        {
            if (clips.ContainsKey(animation) && !IsPlaying(animation))
            {
                playing = animation;
                started = Time.time;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Nothing is heard: each clip that starts playing leaves a line in Engine.Output.</summary>
    public class AudioSource : Component
    {
        bool playing;
        float started;
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying => playing && clip != null && Time.time < started + clip.length;

        public void Play()
        {
            playing = true;
            started = Time.time;
            // A null clip throws here at clip.name, where Unity plays nothing without throwing.
            Engine.Output.Add("sound: " + clip.name);
        }

        public void Pause() => playing = false;
        public void Stop() => playing = false;

        /// <summary>
        /// Position and volume are ignored and no object is made here; Unity creates a temporary
        /// object with an AudioSource at the point.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) =>
            Engine.Output.Add("sound: " + clip.name);
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    /// <summary>Moves over the ground at y = 0 and reports the colliders it comes to reach.</summary>
    public class CharacterController : Collider
    {
        readonly HashSet<Collider> reached = new HashSet<Collider>();

        /// <summary>
        /// Here only y ≤ 0 counts, whereas Unity reports whether the last Move touched something
        /// below.
        /// </summary>
        public bool isGrounded => transform.position.y <= 0;

        /// <summary>
        /// Only the reached object's behaviours get OnTriggerEnter here, with this controller as
        /// the argument; Unity sends the message to both objects, and only when a trigger collider
        /// is involved.
        /// </summary>
        public void Move(Vector3 motion)
        {
            var position = transform.position + motion;
            position.y = Math.Max(position.y, 0);
            transform.position = position;
            foreach (var other in Engine.Live<Collider>().Where(c => c != this).ToList())
            {
                if ((other.transform.position - position).magnitude > radius + other.radius)
                    reached.Remove(other);
                else if (reached.Add(other))
                    foreach (var behaviour in other.gameObject.components.OfType<MonoBehaviour>().ToList())
                        behaviour.Call("OnTriggerEnter", this);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>The host runs onClick on a tap, and only while the button is interactable.</summary>
    public class Button : Component
    {
        public bool interactable = true;
        public readonly UnityEvent onClick = new UnityEvent();
    }
}
