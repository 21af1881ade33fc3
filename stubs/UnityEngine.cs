// A plain stand-in for the Unity engine: only the members the scripts in src/ call, plus the frame loop a host drives.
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

        // Clones a prefab GameObject with its components and their field values into the scene.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var prefab = (GameObject)original;
            // The clone keeps the prefab's exact name, unlike Unity, which appends (Clone). Its
            // components are shallow copies, and children are not cloned, whereas Unity copies the
            // whole hierarchy.
            var clone = new GameObject(prefab.name) { tag = prefab.tag };
            clone.transform.parent = parent;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var component in prefab.components)
                clone.components.Add(component.CloneTo(clone));
            foreach (var component in clone.components.ToList())
                Engine.Call(component, "Awake");
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // Removal happens at once here, while Unity destroys at the end of the current frame.
            // Children parented to a destroyed object also stay in the scene in this stub, unlike
            // Unity.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
                Engine.objects.Remove(gameObject);
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.destroys.Add((obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        // A prefab is kept out of the scene and gets no messages.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            if (!prefab)
                Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes here: children stay active and no OnEnable or OnDisable is sent,
        /// unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(System.Type componentType)
        {
            var component = (Component)System.Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            if (Engine.objects.Contains(this))
                Engine.Call(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component CloneTo(GameObject owner)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }
    }

    // Position is the parent's position plus localPosition: no rotation or scale.
    public class Transform
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }

        public static void print(object message) { System.Console.Error.WriteLine(message); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Quaternion { }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Engine.objects.FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>(); } }

        // Screen units are world units here.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        Vector2 velocity, force;

        public void AddForce(Vector2 f) { force = new Vector2(force.x + f.x, force.y + f.y); }

        internal void Step(float dt)
        {
            velocity = new Vector2(velocity.x + force.x * dt, velocity.y + (force.y - 9.81f * gravityScale) * dt);
            force = new Vector2();
            transform.Translate(velocity.x * dt, velocity.y * dt, 0);
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Vector3 center, Vector2 otherSize)
        {
            var p = transform.position;
            return System.Math.Abs(p.x - center.x) * 2 < size.x + otherSize.x && System.Math.Abs(p.y - center.y) * 2 < size.y + otherSize.y;
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        // The max is excluded.
        public static int Range(int min, int max) { return min + random.Next(max - min); }
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    // The host sets the mouse; button 0 is the only one.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool down, up;
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
    }

    public static class Application
    {
        /// <summary>
        /// Settable here and cleared by Quit; in Unity, isPlaying is read-only.
        /// </summary>
        public static bool isPlaying = true;
        public static void Quit() { isPlaying = false; }
    }

    // The frame loop that the host calls once a frame.
    public static class Engine
    {
        public const float step = 0.02f;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static GameObject pressed;
        static bool held;

        public static void Frame()
        {
            if (SceneManager.pending != null)
                Load();
            Time.deltaTime = step;
            Time.time += step;
            Input.down = Input.mouseHeld && !held;
            Input.up = !Input.mouseHeld && held;
            held = Input.mouseHeld;

            Send(Of<MonoBehaviour>(), "FixedUpdate");
            foreach (var body in Of<Rigidbody2D>())
                body.Step(step);
            // All pairs that begin to overlap are found before any is sent.
            var colliders = Of<BoxCollider2D>().Where(c => c.enabled).ToList();
            // Any two enabled boxes raise OnTriggerEnter2D here. Unity also needs a Rigidbody2D
            // and a trigger flag, and this stub never sends an exit or stay message.
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j].transform.position, colliders[j].size))
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                Send(a.gameObject.components.OfType<MonoBehaviour>(), "OnTriggerEnter2D", b);
                Send(b.gameObject.components.OfType<MonoBehaviour>(), "OnTriggerEnter2D", a);
            }
            touching = now;

            if (Input.down)
                pressed = colliders.FirstOrDefault(c => c.Overlaps(Input.mousePosition, new Vector2()))?.gameObject;
            if (pressed != null && (Input.down || Input.up))
                Send(pressed.components.OfType<MonoBehaviour>(), Input.down ? "OnMouseDown" : "OnMouseUp");
            if (Input.up)
                pressed = null;
            Send(Of<MonoBehaviour>(), "Update");

            foreach (var r in routines.ToList())
                if (Time.time >= r.at && !r.owner.destroyed && !r.owner.gameObject.destroyed)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            foreach (var d in destroys.Where(d => Time.time >= d.at).ToList())
            {
                destroys.Remove(d);
                Object.Destroy(d.obj);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Call(object target, string message, params object[] args)
        {
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }

        static List<T> Of<T>() { return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList(); }

        // Start runs once, before the first message that a script gets after Awake.
        static void Send(IEnumerable<MonoBehaviour> scripts, string message, params object[] args)
        {
            // The enabled flag is never checked, so a disabled script still gets Start, Update and
            // FixedUpdate, which Unity sends only to enabled scripts.
            foreach (var script in scripts.ToList())
                if (!script.destroyed && !script.gameObject.destroyed && script.gameObject.activeSelf)
                {
                    if (!script.started)
                    {
                        script.started = true;
                        Call(script, "Start");
                    }
                    Call(script, message, args);
                }
        }

        // Every object goes, with its coroutines, and the host's builder makes the scene again.
        static void Load()
        {
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            touching.Clear();
            pressed = null;
            SceneManager.active.name = SceneManager.pending;
            SceneManager.pending = null;
            SceneManager.builders[SceneManager.active.name]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
        internal static Scene active;
        internal static string pending;

        // The host registers the builder of each scene by its name.
        public static void Add(string name, System.Action build) { builders[name] = build; }

        // Runs when the frame ends: the next frame begins in the new scene.
        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static Scene GetActiveScene() { return active; }
    }
}
