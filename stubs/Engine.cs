// Stand-in for the Unity engine, written for this game: its objects, components, frame loop,
// coroutines and 2D contacts, with only the members the scripts and the scene call. No rendering.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(GameObject obj) => Engine.pending.Add(obj);

        // Copies the public fields; those that point at the original or its components point at the clone's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            var map = new Dictionary<object, object> { [original] = clone, [original.transform] = clone.transform };
            foreach (var c in original.components.Where(c => c != original.transform))
                clone.components.Add((Component)(map[c] = Activator.CreateInstance(c.GetType())));
            // Only public fields are copied, and a list or other object held in a field is shared
            // rather than duplicated. Unity, by contrast, also copies serialized private fields,
            // duplicates serialized collections and clones child objects.
            foreach (var c in original.components)
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var v = f.GetValue(c);
                    f.SetValue(map[c], v != null && map.TryGetValue(v, out var n) ? n : v);
                }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(original.activeSelf);
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Sync();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                t.parent = transform.parent;
                t.position = transform.position;
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            Engine.Sync();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position;
        public Quaternion rotation;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Anchored position here is simply the position. In Unity it is measured from the anchors
        /// within the parent.
        /// </summary>
        public Vector2 anchoredPosition { get => position; set => position = value; }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, live, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.Advance(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;
        /// <summary>
        /// The move happens at once, unlike Unity, where MovePosition takes effect during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = position;
    }

    // The host's side of Unity: the scene's objects and the loop that plays them.
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new();
        internal static readonly HashSet<GameObject> pending = new();
        static readonly List<Coroutine> coroutines = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();

        // Empties the scene (as unloading it would) and the input, and seeds Random again.
        public static void Reset()
        {
            DestroyNow(Objects);
            touching.Clear();
            Resources.assets.Clear();
            Input.held.Clear();
            Input.EndFrame();
            Random.generator = new System.Random(1);
        }

        // One frame: FixedUpdate, contacts, Update, coroutines, then the pending destroys.
        public static void Step(float step)
        {
            // Each frame runs exactly one FixedUpdate, with fixedDeltaTime set to the frame's
            // step. Unity instead runs as many fixed-length steps as the elapsed time calls for.
            Time.deltaTime = Time.fixedDeltaTime = step;
            Each("FixedUpdate");
            Contacts();
            Each("Update");
            foreach (var c in coroutines.ToArray())
                if (coroutines.Contains(c) && (c.wait -= step) <= 0) Advance(c);
            DestroyNow(pending);
            pending.Clear();
            Input.EndFrame();
        }

        static void DestroyNow(IEnumerable<GameObject> objects)
        {
            foreach (var o in objects) o.destroyed = true;
            Sync();
            Objects.RemoveAll(o => o.destroyed);
        }

        // Awake and OnEnable for behaviours that came alive, OnDisable for those that went.
        internal static void Sync()
        {
            foreach (var o in Objects.ToArray())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (b.live == o.activeInHierarchy) continue;
                    if (b.live = !b.live)
                    {
                        if (!b.awake) Send(b, "Awake");
                        b.awake = true;
                        Send(b, "OnEnable");
                    }
                    else
                    {
                        coroutines.RemoveAll(c => c.owner == b);
                        Send(b, "OnDisable");
                    }
                }
        }

        internal static void Advance(Coroutine c)
        {
            coroutines.Remove(c);
            if (!c.routine.MoveNext() || !c.owner.live) return;
            c.wait = (c.routine.Current as WaitForSeconds)?.seconds ?? 0;
            coroutines.Add(c);
        }

        static void Each(string message)
        {
            foreach (var b in Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (!b.live) continue;
                if (!b.started) Send(b, "Start");
                b.started = true;
                Send(b, message);
            }
        }

        static void Contacts()
        {
            var colliders = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    Vector2 pa = a.transform.position, pb = b.transform.position;
                    // Overlap is tested between axis-aligned boxes of the given size, no
                    // Rigidbody2D is needed, and nothing is pushed apart. Only Stay messages and
                    // trigger Exit are sent, unlike Unity, which also sends the Enter messages and
                    // OnCollisionExit2D.
                    if (Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        now.Add((a, b));
                        Both(a, b, "OnTriggerStay2D", b, a);
                    }
                    else
                        Both(a, b, "OnCollisionStay2D", new Collision2D { gameObject = b.gameObject }, new Collision2D { gameObject = a.gameObject });
                }
            foreach (var (a, b) in touching.Except(now)) Both(a, b, "OnTriggerExit2D", b, a);
            touching = now;
        }

        static void Both(Collider2D a, Collider2D b, string message, object toA, object toB)
        {
            foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, message, toA);
            foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, message, toB);
        }

        static void Send(MonoBehaviour b, string message, params object[] arguments) =>
            b.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(b, arguments);
    }
}
