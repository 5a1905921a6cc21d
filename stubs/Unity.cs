// Stand-in for the parts of Unity (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement) that the
// game's scripts call, plus the few entry points a host needs. It is not Unity: nothing is drawn or heard,
// and no collision is detected; the host (example/) builds the scenes, runs the frames, feeds the input
// and hands collisions on.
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

        // Copies a GameObject with its children and components; references inside the copy point at the copies.
        public static Object Instantiate(Object original)
        {
            var copies = new Dictionary<object, object>();
            var copy = ((GameObject)original).Copy(copies);
            foreach (var c in copies.Values.OfType<Component>())
            {
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.GetValue(c) is object value && copies.TryGetValue(value, out var to))
                        f.SetValue(c, to);
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be destroyed here, while Unity can also destroy a single
        /// component. As in Unity, the object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => SceneManager.destroyed.Add((GameObject)obj);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool gone;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            SceneManager.roots.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        public static GameObject Find(string name) => SceneManager.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        // Calls the method (private ones too) on every MonoBehaviour of this object, enabled or not.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                received |= b.Call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogFormat("SendMessage {0} has no receiver!", methodName);
        }

        internal IEnumerable<GameObject> Tree() => transform.children.ToList().SelectMany(c => c.gameObject.Tree()).Prepend(this);

        internal GameObject Copy(Dictionary<object, object> copies)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            copies[this] = copy;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var c in components)
            {
                var cc = c.Clone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                copies[c] = cc;
            }
            foreach (var child in transform.children)
                child.gameObject.Copy(copies).transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool Running => enabled && gameObject.activeInHierarchy && !gameObject.gone;

        // Runs to the first yield at once, then on each frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            if (c.Step())
                SceneManager.routines.Add(c);
            return c;
        }

        // As in Unity, a script's exception is logged and the frame goes on.
        internal bool Call(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                if (m != null && m.GetParameters().Length > (value == null ? 0 : 1))
                    Debug.LogFormat("{0}.{1} needs a value", GetType().Name, method);
                else
                    m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            return m != null;
        }
    }

    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            until = Time.time;
        }

        // False once it has ended or its object is off or destroyed; a yielded IEnumerator runs to its end first.
        internal bool Step()
        {
            if (owner.gameObject.gone || !owner.gameObject.activeInHierarchy)
                return false;
            if (Time.time < until)
                return true;
            while (stack.Count > 0)
            {
                var e = stack.Peek();
                if (!e.MoveNext())
                    stack.Pop();
                else if (e.Current is IEnumerator inner)
                    stack.Push(inner);
                else
                {
                    until = Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0);
                    return true;
                }
            }
            return false;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;

        public Transform parent
        {
            get => up;
            // Keeps localPosition and localRotation, so the world position changes, unlike Unity's
            // parent setter, which keeps the world position.
            set
            {
                if (up != null) up.children.Remove(this); else SceneManager.roots.Remove(gameObject);
                up = value;
                if (up != null) up.children.Add(this); else SceneManager.roots.Add(gameObject);
            }
        }

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);
        public Vector3 TransformVector(Vector3 vector) => rotation * vector;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(p.x, p.y, p.z);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Degrees; turned about z, then x, then y.
        public static Quaternion Euler(Vector3 e) => Axis(0, 1, 0, e.y) * Axis(1, 0, 0, e.x) * Axis(0, 0, 1, e.z);

        static Quaternion Axis(float x, float y, float z, float degrees)
        {
            float s = (float)Math.Sin(degrees * Math.PI / 360);
            return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(degrees * Math.PI / 360));
        }

        public Vector3 eulerAngles => new Vector3(
            Degrees(Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1))),
            Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            double d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (d < 0)
            {
                d = -d;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            double angle = Math.Acos(Math.Min(d, 1)), s = Math.Sin(angle);
            float ka = (float)(s < 1e-6 ? 1 - t : Math.Sin((1 - t) * angle) / s), kb = (float)(s < 1e-6 ? t : Math.Sin(t * angle) / s);
            return new Quaternion(ka * a.x + kb * b.x, ka * a.y + kb * b.y, ka * a.z + kb * b.z, ka * a.w + kb * b.w);
        }
    }

    public class Camera : Behaviour { }
    public class Collider : Behaviour { }
    public class Renderer : Behaviour { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// A plain field that stays true until Stop, whatever the clip's length. In Unity it is
        /// read-only and turns false when the clip ends.
        /// </summary>
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public enum ForceMode { Force, Impulse }

    // Gravity acts and it moves by its velocity each frame; mass 1.
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += force * (mode == ForceMode.Force ? Time.deltaTime : 1);
        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);

        internal void Move()
        {
            velocity += Vector3.down * (9.81f * Time.deltaTime);
            transform.position += velocity * Time.deltaTime;
        }
    }

    /// <summary>
    /// Only these keys exist in this stub; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { A, D, M, S, W, LeftControl, LeftAlt, Mouse0, Mouse1 }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        // For the host: the keys held in this frame; those not held in the last one go down.
        public static void Hold(params KeyCode[] keys)
        {
            down = new HashSet<KeyCode>(keys.Except(held));
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02, unlike Unity, where it is the length of the last frame, so every frame
        /// here advances Time.time by exactly 0.02.
        /// </summary>
        public static readonly float deltaTime = 0.02f;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public static class Application
    {
        public static bool CanStreamedLevelBeLoaded(string levelName) => SceneManager.scenes.ContainsKey(levelName);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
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
    public static class SceneManager
    {
        // For the host: the scenes by name, each built by its builder.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string current;
        // For the host: the top objects of the loaded scene; a prefab is one taken out of it.
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static string pending;

        public static void LoadScene(string sceneName) => pending = sceneName;

        // For the host: loads at once, clearing the old scene.
        public static void Load(string sceneName)
        {
            roots.Clear();
            routines.Clear();
            pending = null;
            scenes[current = sceneName]();
        }

        internal static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(g => g.Tree());

        // For the host: one frame with these keys held.
        public static void Frame(params KeyCode[] keys)
        {
            // Runs Start for newly running scripts, then Update, coroutines, bodies, destroys and
            // a pending load. Unlike Unity, no FixedUpdate, LateUpdate or OnEnable is called.
            Input.Hold(keys);
            Time.time += Time.deltaTime;
            var waiting = routines.ToList();
            var behaviours = Objects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started && b.Running).ToList())
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.Where(b => b.started && b.Running))
                b.Call("Update");
            foreach (var c in waiting.Where(c => !c.Step()))
                routines.Remove(c);
            foreach (var body in Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                body.Move();
            foreach (var g in destroyed)
            {
                foreach (var o in g.Tree())
                    o.gone = true;
                g.transform.parent = null;
                roots.Remove(g);
            }
            destroyed.Clear();
            if (pending != null)
                Load(pending);
        }
    }
}
