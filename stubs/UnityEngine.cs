// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only
// what the game's scripts and the example host call, written from those calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };
    }

    public class GameObject
    {
        public static readonly List<GameObject> all = new(); // the loaded scene's objects
        public string name, tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }
        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, which calls Awake on an added script at once when its object is
            // active, this stub waits for the next PlayerLoop.Frame to call Awake and Start.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Unity's Find skips inactive objects; this stub has no active state and returns the first
        /// object created with the name.
        /// </summary>
        public static GameObject Find(string name) => all.Find(o => o.name == name);
        /// <summary>
        /// A message that no script defines is silently skipped here, whereas Unity's default
        /// RequireReceiver option logs an error.
        /// </summary>
        public void SendMessage(string method, object value = null) => components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Call(method, value));
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Run(routine);
        // Unity's messages are the scripts' own methods, private ones too, called by name.
        internal void Call(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        // A child follows its parent's position and scale, so a mirrored parent mirrors it too.
        public Vector3 position => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new();
        public readonly List<string> triggers = new(); // set since this frame started
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        /// <summary>
        /// Unity keeps a trigger set until a transition uses it; this stub keeps it only until the
        /// next frame clears the list.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class SpriteRenderer : Component { }

    public enum ForceMode2D { Impulse }
    public enum RigidbodyType2D { Dynamic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;
        // The mass is 1, so an impulse adds itself to the velocity.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    // A box of the given size, centred on the object.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        internal float Distance(Vector2 p)
        {
            Vector2 c = transform.position;
            float dx = Math.Max(Math.Abs(p.x - c.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(p.y - c.y) - size.y / 2, 0);
            return MathF.Sqrt(dx * dx + dy * dy);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new();

        static List<Collider2D> Colliders() => GameObject.all.SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(point) <= radius).ToArray();

        static Rigidbody2D Dynamic(GameObject o)
        {
            var body = o.GetComponent<Rigidbody2D>();
            return body != null && body.bodyType == RigidbodyType2D.Dynamic ? body : null;
        }

        // Dynamic bodies (root objects here) fall and move; overlapping boxes are pushed apart along
        // their shallower side.
        internal static void Step(float dt)
        {
            foreach (var body in GameObject.all.Select(Dynamic).Where(b => b != null))
            {
                body.velocity += gravity * (body.gravityScale * dt);
                body.transform.localPosition += (Vector3)(body.velocity * dt);
            }
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = Dynamic(a.gameObject), rb = Dynamic(b.gameObject);
                    Vector2 pa = a.transform.position, pb = b.transform.position;
                    float dx = pb.x - pa.x, dy = pb.y - pa.y;
                    float ox = (a.size.x + b.size.x) / 2 - Math.Abs(dx), oy = (a.size.y + b.size.y) / 2 - Math.Abs(dy);
                    if ((ra == null && rb == null) || ox < -1e-4f || oy < -1e-4f) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                    if (ox > 0 && oy > 0)
                    {
                        var push = ox < oy ? new Vector2(Math.Sign(dx) * ox, 0) : new Vector2(0, Math.Sign(dy) * oy);
                        float share = ra != null && rb != null ? 0.5f : 1;
                        Push(ra, push * -share);
                        Push(rb, push * share);
                    }
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
        }

        static void Push(Rigidbody2D body, Vector2 push)
        {
            if (body == null) return;
            body.transform.localPosition += (Vector3)push;
            // The body stops moving into what it touches.
            if (push.x * body.velocity.x < 0) body.velocity.x = 0;
            if (push.y * body.velocity.y < 0) body.velocity.y = 0;
        }
    }

    public static class Input
    {
        static HashSet<string> held = new(), before = new();
        internal static void Hold(IEnumerable<string> names)
        {
            before = held;
            held = new HashSet<string>(names);
        }
        /// <summary>
        /// Unity reads axes set up in the Input Manager. Here an axis is 1 while its name is held
        /// and -1 while "-" plus the name is held, and a button is down only in its first held
        /// frame.
        /// </summary>
        public static float GetAxisRaw(string name) => held.Contains(name) ? 1 : held.Contains("-" + name) ? -1 : 0;
        public static bool GetButtonDown(string name) => held.Contains(name) && !before.Contains(name);
        public static bool GetButtonUp(string name) => !held.Contains(name) && before.Contains(name);
    }

    // The stand-in renderer prints what it is asked to draw.
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) =>
            Console.WriteLine($"wire sphere at ({center.x:0.00}, {center.y:0.00}) radius {radius}");
    }

    // The frames Unity runs, one of 0.02 s a call, given the input names held in it.
    public static class PlayerLoop
    {
        const float step = 0.02f;
        static double time;
        internal static readonly List<(IEnumerator routine, double at)> routines = new();

        public static void Frame(params string[] held)
        {
            time += step;
            Input.Hold(held);
            var components = GameObject.all.SelectMany(o => o.components).ToList();
            components.OfType<Animator>().ToList().ForEach(a => a.triggers.Clear());
            var scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (var s in scripts.Where(s => !s.awoken))
            {
                s.awoken = true;
                s.Call("Awake");
            }
            foreach (var s in scripts.Where(s => s.enabled && !s.started))
            {
                s.started = true;
                s.Call("Start");
            }
            scripts.ForEach(s => { if (s.enabled) s.Call("FixedUpdate"); });
            Physics2D.Step(step);
            scripts.ForEach(s => { if (s.enabled) s.Call("Update"); });
            foreach (var r in routines.Where(r => r.at <= time + 1e-4).ToList())
            {
                routines.Remove(r);
                Run(r.routine);
            }
        }

        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        float current;
        public float maxValue = 1;
        public float value { get => current; set => current = Math.Clamp(value, 0, maxValue); }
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
        public static readonly Dictionary<string, Action> scenes = new(); // the build's scenes, built by code
        static Scene active;

        public static Scene GetActiveScene() => active;
        /// <summary>
        /// Unity loads a scene in the next frame; this stub clears the objects and pending
        /// coroutines and builds the new scene at once, inside the call.
        /// </summary>
        public static void LoadScene(string name)
        {
            GameObject.all.Clear();
            PlayerLoop.routines.Clear();
            active = new Scene { name = name };
            scenes[name]();
        }
    }
}
