// Stand-in for the game engine (UnityEngine), not the engine: the frame loop, scenes, time,
// triggers, saved settings and resources, with only what the scripts in src/ call. The start
// program registers the scenes and prefabs and runs the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Repeat> repeats = new List<Repeat>();
        internal static float time;
        static bool loading;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float at; }
        internal class Repeat { public MonoBehaviour owner; public string method; public float at, rate; }

        /// <summary>Takes an object and its children out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject g)
        {
            foreach (Transform t in g.GetComponentsInChildren<Transform>()) objects.Remove(t.gameObject);
            return g;
        }

        internal static void Load(string scene)
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            routines.Clear();
            repeats.Clear();
            touching.Clear();
            Application.loadedLevelName = scene;
            loading = true;
            scenes[scene]();
            loading = false;
            Wake();
            StartAll();
        }

        /// <summary>Runs frames for the given seconds of game time at normal speed.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Step); n > 0; n--) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = Step * Time.timeScale;
            time += Time.deltaTime;
            StartAll();
            // Here FixedUpdate and Update each run once per frame with the same Time.deltaTime,
            // while Unity runs FixedUpdate zero or more times per frame on its own fixed step.
            if (Time.timeScale > 0) foreach (Behaviour b in Live()) if (b.started && Alive(b)) Call(b, "FixedUpdate");
            Triggers();
            foreach (Behaviour b in Live()) if (b.started && Alive(b)) Call(b, "Update");
            foreach (Routine r in routines.ToArray()) if (r.at <= time && Alive(r.owner)) Resume(r);
            foreach (Repeat r in repeats.ToArray())
            {
                if (r.at <= time && Alive(r.owner)) { r.at += r.rate; Call(r.owner, r.method); }
            }
        }

        static void StartAll()
        {
            foreach (Behaviour b in Live()) if (!b.started && Alive(b)) { b.started = true; Call(b, "Start"); }
        }

        /// <summary>Calls Awake once on each behaviour whose object is active, outside a scene's build.</summary>
        internal static void Wake()
        {
            if (loading) return;
            foreach (Behaviour b in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToArray())
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            }
        }

        static Behaviour[] Live() { return objects.SelectMany(g => g.components).OfType<Behaviour>().ToArray(); }
        static bool Alive(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.steps.MoveNext()) return;
            // Any yielded value other than WaitForSeconds, including a nested coroutine, resumes
            // the next frame here; Unity waits for a nested coroutine to finish.
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.at = time + (wait == null ? 0 : wait.seconds);
            routines.Add(r);
        }

        /// <summary>Calls a script's own method by name, printing what it throws as the engine's console does.</summary>
        static void Call(Behaviour b, string method, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), method), out MethodInfo m))
            {
                methods[(b.GetType(), method)] = m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Console.WriteLine("Exception in " + b.GetType().Name + "." + method + ": " + e.InnerException); }
        }

        /// <summary>Colliders that come within the sum of their radii call OnTriggerEnter on both objects, once per entry.</summary>
        static void Triggers()
        {
            // Any two colliders within the sum of their radii fire OnTriggerEnter here, with no
            // Rigidbody or isTrigger needed and no OnTriggerStay or OnTriggerExit, while Unity
            // requires a Rigidbody and a trigger collider.
            Collider[] cs = Object.FindObjectsOfType<Collider>();
            Vector3[] at = cs.Select(c => c.transform.position).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Length; i++)
            {
                for (int j = i + 1; j < cs.Length; j++)
                {
                    if ((at[i] - at[j]).magnitude > cs[i].radius + cs[j].radius) continue;
                    now.Add((cs[i], cs[j]));
                    if (touching.Contains((cs[i], cs[j]))) continue;
                    foreach (Behaviour b in cs[i].gameObject.components.OfType<Behaviour>().ToArray()) Call(b, "OnTriggerEnter", cs[j]);
                    foreach (Behaviour b in cs[j].gameObject.components.OfType<Behaviour>().ToArray()) Call(b, "OnTriggerEnter", cs[i]);
                }
            }
            touching = now;
        }

        internal static void Destroy(Object o)
        {
            GameObject g = o as GameObject;
            if (ReferenceEquals(g, null))
            {
                Component c = (Component)o;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            foreach (Transform t in g.transform.children.ToArray()) Destroy(t.gameObject);
            g.transform.SetParent(null);
            g.destroyed = true;
            objects.Remove(g);
        }

        /// <summary>
        /// Copies an object with its children and components; fields that pointed into the original
        /// point at the copy's own parts. The copy is then woken.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t.Namespace != "UnityEngine" || t == c.GetType(); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
                        if (v is Object[] a)
                        {
                            Array n = (Array)a.Clone();
                            for (int i = 0; i < a.Length; i++) if (a[i] != null && map.ContainsKey(a[i])) n.SetValue(map[a[i]], i);
                            f.SetValue(c, n);
                        }
                    }
                }
            }
            Wake();
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = g;
            g.components.Clear();
            foreach (Component c in original.components)
            {
                Component k = g.Attach(c.Copy());
                map[c] = k;
                if (k is Behaviour b) b.awoken = b.started = false;
            }
            g.transform = (Transform)map[original.transform];
            g.transform.children = new List<Transform>();
            g.transform.SetParent(null);
            g.transform.SetParent(parent);
            foreach (Transform t in original.transform.children) CopyTree(t.gameObject, g.transform, map);
            return g;
        }
    }

    public static class Application
    {
        public static string loadedLevelName;
        public static void LoadLevel(string name) { Engine.Load(name); }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a settable field here but read-only in Unity, and unscaledDeltaTime is
        /// always the 0.02 step rather than real elapsed time.
        /// </summary>
        public static float deltaTime = Engine.Step, timeScale = 1;
        public static float unscaledDeltaTime { get { return Engine.Step; } }
    }

    public static class Resources
    {
        /// <summary>
        /// An unknown name throws KeyNotFoundException here, where Unity returns null.
        /// </summary>
        public static Object Load(string name) { return Engine.resources[name]; }
        /// <summary>
        /// The type argument is ignored, while Unity returns only an asset of that type.
        /// </summary>
        public static Object Load(string name, Type type) { return Engine.resources[name]; }
    }

    /// <summary>Saved settings, kept in memory for the process.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values last only for the process, while Unity keeps them on disk between runs.
        /// </summary>
        static Dictionary<string, object> saved = new Dictionary<string, object>();
        public static int GetInt(string key, int byDefault = 0) { return saved.TryGetValue(key, out object v) && v is int i ? i : byDefault; }
        public static float GetFloat(string key, float byDefault = 0) { return saved.TryGetValue(key, out object v) && v is float f ? f : byDefault; }
        public static void SetInt(string key, int value) { saved[key] = value; }
        public static void SetFloat(string key, float value) { saved[key] = value; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
