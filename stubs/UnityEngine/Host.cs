// Stand-in for the Unity engine: the host's side. The frame loop, scene loading, messages, coroutines
// and the plain 2D physics step (no gravity, drag or collision response).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static string Scene { get; private set; }

        internal static int frame;
        internal static string nextScene;
        internal static readonly List<Object> doomed = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public object wait;
            public float until;
            public int frame;
        }

        /// <summary>Drops every object of the scene and runs the builder registered under name.</summary>
        public static void Load(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject g in Objects.ToArray()) Drop(g, true);
            routines.Clear();
            doomed.Clear();
            contacts.Clear();
            Scene = name;
            build();
        }

        /// <summary>Keeps a GameObject out of the scene, for Instantiate.</summary>
        public static GameObject Prefab(GameObject g)
        {
            Drop(g, false);
            return g;
        }

        /// <summary>Runs frames of Time.fixedDeltaTime for that much game time.</summary>
        public static void Run(float seconds)
        {
            // Each frame runs one FixedUpdate, one physics step and one Update with the same 0.02
            // s step, unlike Unity, which runs fixed steps at their own rate beside the frames.
            // Seconds are rounded to whole frames, so 1.5 s gives 75.
            for (int n = (int)Math.Round(seconds / Time.fixedDeltaTime); n > 0; n--) Frame();
        }

        private static void Frame()
        {
            frame++;
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all.Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in all) Call(b, "FixedUpdate", null);
            Step();
            Resume(r => r.wait is WaitForFixedUpdate);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, "Update", null);
            Resume(r => r.wait is WaitForSeconds ? Time.time >= r.until - 0.001f : r.wait == null && r.frame < frame);
            foreach (Object o in doomed.ToArray())
            {
                if (o is GameObject g)
                {
                    g.transform.parent = null;
                    Drop(g, true);
                }
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            doomed.Clear();
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                Load(name);
            }
        }

        private static List<MonoBehaviour> Behaviours() =>
            Objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        private static void Drop(GameObject g, bool kill)
        {
            Objects.Remove(g);
            if (kill)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            foreach (Transform child in g.transform.children.ToArray()) Drop(child.gameObject, kill);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name) { tag = original.tag };
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component copy = c.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.rotation = original.transform.rotation;
            clone.transform.parent = parent;
            foreach (Transform child in original.transform.children) Clone(child.gameObject, clone.transform);
            return clone;
        }

        /// <summary>Calls a method by name, whatever its access; one that returns IEnumerator runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            ParameterInfo[] p = m.GetParameters();
            try
            {
                object result = m.Invoke(b, p.Length == 0 ? null : new[] {
                    p[0].ParameterType.IsPrimitive ? Convert.ChangeType(value, p[0].ParameterType) : value });
                if (result is IEnumerator it)
                {
                    Routine r = new Routine { owner = b, it = it };
                    routines.Add(r);
                    Advance(r);
                }
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        private static void Advance(Routine r)
        {
            try
            {
                if (r.it.MoveNext())
                {
                    r.wait = r.it.Current;
                    r.frame = frame;
                    r.until = r.wait is WaitForSeconds w ? Time.time + w.seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            routines.Remove(r);
        }

        private static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject) routines.Remove(r);
                else if (due(r)) Advance(r);
            }
        }

        internal static IEnumerable<Collider2D> Colliders() =>
            Objects.ToArray().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => !(c is EdgeCollider2D));

        private static Rigidbody2D Body(Collider2D c)
        {
            for (Transform t = c.transform; t; t = t.parent)
            {
                Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                if (rb) return rb;
            }
            return null;
        }

        private static void Step()
        {
            foreach (Rigidbody2D rb in Objects.ToArray().Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb))
                rb.transform.localPosition += (Vector3)(rb.velocity * Time.fixedDeltaTime);

            Collider2D[] cs = Colliders().ToArray();
            Rigidbody2D[] bodies = cs.Select(Body).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    // Overlap is tested on the boxes around the two colliders, with strict bounds,
                    // so boxes that only share an edge do not count. A circle counts as its
                    // bounding square, unlike Unity, which tests the round shape.
                    Vector2 d = cs[i].center - cs[j].center, h = cs[i].half + cs[j].half;
                    if ((bodies[i] || bodies[j]) && bodies[i] != bodies[j] && Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y)
                        now.Add((cs[i], cs[j]));
                }
            foreach ((Collider2D, Collider2D) p in contacts.Where(p => !now.Contains(p))) Touch(p, "Exit");
            foreach ((Collider2D, Collider2D) p in now) Touch(p, contacts.Contains(p) ? "Stay" : "Enter");
            contacts = now;
        }

        private static void Touch((Collider2D a, Collider2D b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            p.a.SendMessage(message, trigger ? p.b : (object)new Collision2D { gameObject = p.b.gameObject });
            p.b.SendMessage(message, trigger ? p.a : (object)new Collision2D { gameObject = p.a.gameObject });
        }
    }
}
