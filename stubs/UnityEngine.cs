// Stand-in for the Unity engine, which can't run here: only the members that src/ and start/ call, behaving as
// Unity does for them. There is no renderer, speaker or device; Engine is the player loop that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : class {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>Copies the whole hierarchy into the scene, each component with its field values, and wakes it.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake();
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent) {
            // The copy keeps the original's name here, whereas Unity names a copy with "(Clone)"
            // appended.
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component component in original.components.Skip(1)) {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in original.transform.children) {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>A component goes at once; a GameObject and its children leave the scene at the end of the frame
        /// in which the delay runs out.</summary>
        public static void Destroy(Object obj, float t = 0) {
            // A component is removed at once and any delay t is ignored in this stub. Unity
            // removes it after the current frame's updates, or after t seconds.
            if (obj is Component) {
                ((Component)obj).gameObject.components.Remove((Component)obj);
            } else {
                Engine.destroys[(GameObject)obj] = Time.time + t;
            }
        }
    }

    public class GameObject : Object
    {
        public readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; }

        public GameObject(string name) {
            this.name = name;
            activeSelf = true;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method on each MonoBehaviour of this object that has it, as Unity does; none is an error.</summary>
        public void SendMessage(string methodName, object value = null) {
            if (Engine.Send(this, methodName, value) == 0) {
                // Here a message with no receiver throws MissingMethodException, whereas Unity
                // only logs an error for it.
                throw new MissingMethodException(name, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>() where T : class {
            for (Transform t = transform; t != null; t = t.parent) {
                if (t.GetComponent<T>() != null) return t.GetComponent<T>();
            }
            return null;
        }

        internal Component CopyTo(GameObject owner) {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour) ((MonoBehaviour)copy).awoken = ((MonoBehaviour)copy).started = false;
            if (copy is Renderer) ((Renderer)copy).material = new Material { color = ((Renderer)copy).material.color };
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>Runs the routine to its first yield now; the player loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        /// <summary>World position: a child moves with its parent (rotation is kept but not applied).</summary>
        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>Setting it keeps the world position, as in Unity.</summary>
        public Transform parent {
            get { return _parent; }
            set {
                Vector3 world = position;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Matches only a direct child's exact name, whereas Unity's Find also accepts a path with
        /// '/' down the hierarchy.
        /// </summary>
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.gameObject.name == childName); }

        internal IEnumerable<GameObject> Hierarchy() {
            return new[] { gameObject }.Concat(children.SelectMany(c => c.Hierarchy()));
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>Approximately equal, as Unity compares them.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static readonly Quaternion identity = new Quaternion();
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Material { public Color color; }

    public class Renderer : Component { public Material material = new Material(); }

    /// <summary>A box of the given size around its object's world position.</summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other) {
            Vector3 d = transform.position - other.transform.position, reach = (size + other.size) * 0.5f;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;
        /// <summary>
        /// Gives the first active Camera, whereas Unity's gives the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }

    public class AudioClip : Object { }

    /// <summary>There is no speaker here: a played clip is printed.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() { Console.WriteLine("music: " + clip.name); }
        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("sound: " + oneShot.name); }
    }

    public class HideInInspectorAttribute : Attribute { }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Kept in memory, and written through to the file that Load names.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        private static string file;

        public static void Load(string path) {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path)) {
                values[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static int GetInt(string key) {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value) {
            values[key] = value;
            // Rewrites the whole file on each SetInt, whereas Unity writes to disk only on Save or
            // when the application quits.
            if (file != null) File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
        }
    }

    public enum KeyCode { None, Escape }

    /// <summary>The start sets what is down or released for one frame; the player loop clears it.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool mouseDown, mouseUp;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public static class Application
    {
        public static void Quit() { Engine.quit = true; }
        public static void LoadLevel(string name) { Engine.sceneToLoad = name; }
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }

    /// <summary>
    /// The player loop. Each frame: Awake, then Start, for components not yet called; Update (easing runs there);
    /// coroutines; trigger checks; delayed destroys; then the scene that LoadLevel named is loaded.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string loadedScene, sceneToLoad;
        public static bool quit;
        internal static readonly Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();
        private static readonly List<Tuple<MonoBehaviour, IEnumerator, float>> routines = new List<Tuple<MonoBehaviour, IEnumerator, float>>();
        private static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        /// <summary>Builds the named scene in place of the loaded one, then wakes its objects.</summary>
        public static void LoadScene(string name) {
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            touching.Clear();
            sceneToLoad = null;
            loadedScene = name;
            scenes[name]();
            Wake();
            Console.WriteLine("scene loaded: " + name);
        }

        /// <summary>Takes a prefab and its children out of the scene.</summary>
        public static GameObject KeepOutOfScene(GameObject prefab) {
            foreach (GameObject o in prefab.transform.Hierarchy()) objects.Remove(o);
            return prefab;
        }

        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Wake();
            foreach (MonoBehaviour behaviour in Behaviours()) {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy) {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours()) {
                if (behaviour.gameObject.activeInHierarchy && behaviour.gameObject.components.Contains(behaviour)) Call(behaviour, "Update");
            }
            routines.RemoveAll(r => !r.Item1.gameObject.activeInHierarchy || !objects.Contains(r.Item1.gameObject));
            foreach (var routine in routines.Where(r => r.Item3 < Time.time).ToList()) {
                routines.Remove(routine);
                Resume(routine.Item1, routine.Item2);
            }
            CheckTriggers();
            foreach (GameObject gone in destroys.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList()) {
                destroys.Remove(gone);
                if (gone.transform.parent != null) gone.transform.parent.children.Remove(gone.transform);
                foreach (GameObject o in gone.transform.Hierarchy()) objects.Remove(o);
            }
            Input.keysDown.Clear();
            Input.mouseDown = Input.mouseUp = false;
            if (sceneToLoad != null) LoadScene(sceneToLoad);
        }

        internal static void Wake() {
            foreach (MonoBehaviour behaviour in Behaviours()) {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy) {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
            if (routine.MoveNext()) {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add(Tuple.Create(owner, routine, Time.time + (wait == null ? 0 : wait.seconds)));
            }
        }

        internal static int Send(GameObject target, string method, object value) {
            return target.components.OfType<MonoBehaviour>().ToList().Sum(b => Call(b, method, value));
        }

        /// <summary>OnTriggerEnter goes to both sides once each time two active colliders start to overlap.</summary>
        private static void CheckTriggers() {
            List<Collider> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Tuple<Collider, Collider> pair = Tuple.Create(colliders[i], colliders[j]);
                    // Any two overlapping active colliders trigger here, with none of the
                    // isTrigger or Rigidbody that Unity needs. Only OnTriggerEnter is ever sent,
                    // never OnTriggerStay or OnTriggerExit as Unity also sends.
                    if (!colliders[i].Overlaps(colliders[j]) || !now.Add(pair) || touching.Contains(pair)) continue;
                    Send(colliders[i].gameObject, "OnTriggerEnter", colliders[j]);
                    Send(colliders[j].gameObject, "OnTriggerEnter", colliders[i]);
                }
            }
            touching = now;
        }

        private static List<MonoBehaviour> Behaviours() {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static int Call(MonoBehaviour behaviour, string method, object value = null) {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null) return 0;
            info.Invoke(behaviour, info.GetParameters().Length == 0 ? null : new[] { value });
            return 1;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }

    /// <summary>The start calls onClick when the button is clicked.</summary>
    public class Button : Component { public Action onClick; }
}
