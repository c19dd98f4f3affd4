// Stand-in for the Unity engine's player loop and services (UnityEngine namespace): levels, the
// frame, invokes and coroutines, the physics step with triggers, prefabs and Instantiate, Time,
// Input, Screen, Application, PlayerPrefs, Resources, Debug and the on-screen keyboard. Engine is
// the host-facing entry: the host registers level builders, loads a level and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Level builders by name, as the Unity editor's scenes.</summary>
        public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        /// <summary>Every log line; also written to output when the host sets it.</summary>
        public static List<string> log = new List<string>();
        public static Action<string> output;
        public static bool quit;

        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Object> destroy_list = new List<Object>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool building;
        internal static string pending_level;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int frame;
        static Vector2? held;

        internal class Invocation { public MonoBehaviour behaviour; public string method; public float due, rate; }
        internal class Routine { public MonoBehaviour behaviour; public IEnumerator routine; public float due; public int frame; }

        public static void Log(string line)
        {
            log.Add(line);
            if (output != null) output(line);
        }

        /// <summary>Clears the scene and every engine setting, as a fresh start of the player.</summary>
        public static void Reset()
        {
            scene.Clear(); destroy_list.Clear(); invokes.Clear(); routines.Clear(); touching.Clear(); log.Clear();
            pending_level = null; quit = false; held = null;
            Application.loadedLevelName = null;
            Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0;
            Time.timeScale = 1;
            Screen.width = 480; Screen.height = 320;
            PlayerPrefs.DeleteAll();
            Random.InitState(1);
            Input.Clear();
            TouchScreenKeyboard.current = null;
            GUI.drawn.Clear();
            GeosophicSDK.Clear();
        }

        /// <summary>Loads a level at once: all but DontDestroyOnLoad objects go, then its builder runs.</summary>
        public static void Load(string level)
        {
            pending_level = null;
            Action builder;
            if (!levels.TryGetValue(level, out builder))
            {
                Log("Level '" + level + "' couldn't be loaded");
                return;
            }
            foreach (GameObject g in scene.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            touching.Clear();
            Application.loadedLevelName = level;
            Time.timeSinceLevelLoad = 0;
            Log("level " + level);
            building = true;
            try { builder(); } finally { building = false; }
            foreach (GameObject g in scene.ToList()) Wake(g);
        }

        /// <summary>Keeps an object tree out of the level, for Instantiate to clone.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            foreach (GameObject o in Tree(g)) scene.Remove(o);
            return g;
        }

        public static IEnumerable<GameObject> Objects { get { return scene.Where(g => g.activeInHierarchy).ToList(); } }

        /// <summary>One frame of dt seconds.</summary>
        public static void Frame(float dt = 0.02f)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // Unity runs FixedUpdate on a fixed timestep, zero or more times per frame. This stub
            // runs FixedUpdate and the physics step exactly once per frame with the frame's own
            // dt.
            Each("FixedUpdate");
            Physics(Time.deltaTime);
            Each("Update");
            RunInvokes();
            routines.RemoveAll(r => !r.behaviour);
            // A coroutine of an inactive object is kept here and resumes once the object is active
            // again, whereas Unity stops it when the GameObject is deactivated.
            foreach (Routine r in routines.Where(r => r.frame < frame && r.due <= Time.time && r.behaviour.gameObject.activeInHierarchy).ToList())
            {
                routines.Remove(r);
                Resume(r);
            }
            Each("LateUpdate");
            GUI.drawn.Clear();
            // OnGUI is called once per behaviour per frame, while Unity calls it once for each GUI
            // event, layout and repaint included.
            foreach (MonoBehaviour b in Behaviours())
            {
                GUI.color = Color.white;
                Call(b, "OnGUI");
            }
            GUI.click = null;
            foreach (Object o in destroy_list.ToList())
            {
                if (o is GameObject) DestroyNow((GameObject)o);
                else if (o) { o.destroyed = true; ((Component)o).gameObject.components.Remove((Component)o); }
            }
            destroy_list.Clear();
            Input.NextFrame(held);
            if (pending_level != null) Load(pending_level);
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (int i = 0; i < Math.Round(seconds / dt) && !quit; i++) Frame(dt);
        }

        /// <summary>A click (or tap) at screen pixels from the top left, for one frame.</summary>
        public static void Click(float x, float y)
        {
            Input.Press(x, y);
            GUI.click = new Vector2(x, y);
            Frame();
        }

        /// <summary>A touch held at screen pixels from the top left for some seconds.</summary>
        public static void Hold(float x, float y, float seconds)
        {
            held = new Vector2(x, y);
            Input.Press(x, y);
            Run(seconds);
            held = null;
            Input.NextFrame(null);
        }

        public static void Key(KeyCode key)
        {
            Input.keys.Add(key.ToString().ToLower());
            Frame();
        }

        /// <summary>Finishes the open on-screen keyboard with a text.</summary>
        public static void Type(string text)
        {
            TouchScreenKeyboard k = TouchScreenKeyboard.current;
            if (k == null || k.done) { Log("no keyboard is open"); return; }
            k.text = text;
            k.done = true;
        }

        /// <summary>The level, what the GUI drew last frame, and the texts shown.</summary>
        public static string Look()
        {
            var lines = new List<string> { "level " + Application.loadedLevelName + ", " + Time.timeSinceLevelLoad.ToString("0.00") + " s" };
            lines.AddRange(GUI.drawn);
            foreach (GameObject g in Objects)
            {
                TextMesh t = g.GetComponent<TextMesh>();
                GUIText gt = g.GetComponent<GUIText>();
                if (t && t.text != "") lines.Add("text " + g.name + ": " + t.text.Replace("\n", " / "));
                if (gt && gt.enabled && gt.text != "") lines.Add("text " + g.name + ": " + gt.text);
            }
            return string.Join("\n", lines);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.enabled).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList().OrderBy(i => i.due))
            {
                if (!i.behaviour) { invokes.Remove(i); continue; }
                if (i.due > Time.time || !i.behaviour.gameObject.activeInHierarchy) continue;
                if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                Call(i.behaviour, i.method);
            }
        }

        internal static void Resume(Routine r)
        {
            if (!r.behaviour) return;
            bool more;
            try { more = r.routine.MoveNext(); }
            catch (Exception e) { Report(e, r.behaviour, "coroutine"); return; }
            if (!more) return;
            WaitForSeconds w = r.routine.Current as WaitForSeconds;
            r.due = Time.time + (w == null ? 0 : w.seconds);
            r.frame = frame;
            routines.Add(r);
        }

        /// <summary>Awake, then Main (UnityScript's top-level code), for each component not yet awake.</summary>
        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList()) Wake(c);
            foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (c.awoken || !(c is MonoBehaviour)) return;
            c.awoken = true;
            Call(c, "Awake");
            Call(c, "Main");
        }

        internal static IEnumerable<Type> Bases(Type t)
        {
            for (; t != null; t = t.BaseType) yield return t;
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name, args), out m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            m = Bases(type).TakeWhile(t => t != typeof(MonoBehaviour))
                .SelectMany(t => t.GetMethods(flags)).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a script method by name, public or not; an exception is logged, as Unity does.</summary>
        internal static bool Call(Component target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator) Resume(new Routine { behaviour = (MonoBehaviour)target, routine = (IEnumerator)result });
            }
            catch (TargetInvocationException e) { Report(e.InnerException, target, name); }
            return true;
        }

        static void Report(Exception e, Component target, string name)
        {
            Log(e.GetType().Name + ": " + e.Message + " (" + target.GetType().Name + "." + name + ")");
        }

        internal static bool Send(GameObject g, string method, object value, bool has_value, bool require = true)
        {
            bool received = false;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                received |= (has_value && Call(b, method, value)) || Call(b, method);
            }
            if (!received && require) Log("SendMessage " + method + " has no receiver!");
            return received;
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            foreach (GameObject o in Tree(g))
            {
                o.destroyed = true;
                foreach (Component c in o.components) c.destroyed = true;
                scene.Remove(o);
            }
        }

        /// <summary>Clones a whole object tree, pointing references inside it at the clones, and wakes it.</summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Component c in map.Values.OfType<Component>())
            {
                foreach (FieldInfo f in Bases(c.GetType()).SelectMany(t => t.GetFields(flags)))
                {
                    Object o = f.GetValue(c) as Object;
                    if (!ReferenceEquals(o, null) && map.ContainsKey(o)) f.SetValue(c, map[o]);
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Wake(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = (GameObject)source.Copy();
            copy.prefab = copy.keep = false;
            copy.components = new List<Component>();
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component k = c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            copy.transform = (Transform)map[source.transform];
            scene.Add(copy);
            foreach (Transform child in source.transform.children) Copy(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        /// <summary>A box of a size (times the world scale) turned by the z angle, around position plus center.</summary>
        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = Transform.Scale(size, t.lossyScale), c = Transform.Turn(Transform.Scale(center, t.lossyScale), t.angle);
            double a = t.angle / Mathf.Rad2Deg, cos = Math.Abs(Math.Cos(a)), sin = Math.Abs(Math.Sin(a));
            float w = Math.Abs(s.x), h = Math.Abs(s.y);
            return new Bounds(t.position + c, new Vector3((float)(cos * w + sin * h), (float)(sin * w + cos * h), Math.Abs(s.z)));
        }

        /// <summary>Moves the bodies, then sends trigger enter, stay and exit for overlapping colliders.</summary>
        static void Physics(float dt)
        {
            // Every overlap of two enabled colliders where either has a Rigidbody gets OnTrigger
            // messages, with no isTrigger check. There are no OnCollision messages and no contact
            // response, so bodies pass through one another; Unity sends trigger messages only when
            // a collider is a trigger. Rotation is moved about z alone.
            List<GameObject> live = scene.Where(g => g.activeInHierarchy).ToList();
            foreach (Rigidbody b in live.Select(g => g.rigidbody).Where(b => b).ToList())
            {
                Vector3 force = b.force;
                b.force = Vector3.zero;
                if (b.isKinematic) continue;
                ConstantForce cf = b.constantForce;
                if (cf && cf.enabled) force = force + cf.force;
                b.velocity = b.velocity + force * (dt / b.mass) + (b.useGravity ? new Vector3(0, -9.81f, 0) * dt : Vector3.zero);
                b.angularVelocity = b.angularVelocity * Math.Max(0, 1 - b.angularDrag * dt);
                b.transform.position = b.transform.position + b.velocity * dt;
                b.transform.Turn(b.angularVelocity.z * Mathf.Rad2Deg * dt);
            }
            List<Collider> colliders = live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c && c.enabled).ToList();
            List<Bounds> boxes = colliders.Select(c => c.bounds).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((colliders[i].rigidbody || colliders[j].rigidbody) && boxes[i].Intersects(boxes[j]))
                    {
                        now.Add(colliders[i].id < colliders[j].id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
                    }
                }
            }
            foreach (var pair in now) Trigger(touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair);
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2)) Trigger("OnTriggerExit", pair);
            touching = now;
        }

        static void Trigger(string message, (Collider, Collider) pair)
        {
            foreach (MonoBehaviour b in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, pair.Item2);
            foreach (MonoBehaviour b in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, pair.Item1);
        }
    }

    public static class Time
    {
        public static float deltaTime, time, timeSinceLevelLoad, timeScale = 1;
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Space, Escape, Z, JoystickButton0, JoystickButton1 }

    /// <summary>Mouse, touches and keys, set by the host for one frame; positions from the bottom left.</summary>
    public static class Input
    {
        internal static HashSet<string> keys = new HashSet<string>();
        static bool button_down;
        static Touch[] current_touches = new Touch[0];

        public static Vector3 mousePosition;
        public static Touch[] touches { get { return current_touches; } }
        public static bool anyKeyDown { get { return button_down || keys.Count > 0; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && button_down; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key.ToString().ToLower()); }
        public static bool GetKeyDown(string key) { return keys.Contains(key); }
        /// <summary>
        /// Keys last a single frame here, so GetKey is true only in the frame the key was sent,
        /// unlike Unity, where it stays true while the key is held.
        /// </summary>
        public static bool GetKey(string key) { return keys.Contains(key); }
        public static bool GetKey(KeyCode key) { return GetKey(key.ToString().ToLower()); }

        internal static void Press(float x, float y)
        {
            mousePosition = new Vector3(x, Screen.height - y, 0);
            button_down = true;
            current_touches = new[] { new Touch { position = new Vector2(x, Screen.height - y), phase = TouchPhase.Began } };
        }

        internal static void NextFrame(Vector2? held)
        {
            button_down = false;
            keys.Clear();
            // A held touch is reported as Stationary every frame and never as Moved or Ended; once
            // released it is simply gone, whereas Unity reports an Ended phase.
            current_touches = held.HasValue ? new[] { new Touch { position = new Vector2(held.Value.x, Screen.height - held.Value.y), phase = TouchPhase.Stationary } } : new Touch[0];
        }

        internal static void Clear() { NextFrame(null); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width = 480, height = 320;
    }

    public static class Application
    {
        public static string loadedLevelName;
        /// <summary>Loads the level at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pending_level = name; }
        /// <summary>
        /// The URL is only logged, and nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("open " + url); }
        public static void Quit() { Engine.Log("quit"); Engine.quit = true; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and Engine.Reset clears them, while Unity keeps PlayerPrefs
        /// from one run to the next.
        /// </summary>
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T fallback) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
        public static int GetInt(string key, int fallback = 0) { return Get(key, fallback); }
        public static float GetFloat(string key, float fallback = 0) { return Get(key, fallback); }
        public static string GetString(string key, string fallback = "") { return Get(key, fallback); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        /// <summary>What the host put under each path.</summary>
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) { Object o; assets.TryGetValue(path, out o); return o; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
    }

    public enum TouchScreenKeyboardType { Default }

    /// <summary>The on-screen keyboard; the host finishes it with a text (Engine.Type).</summary>
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard current;
        public string text;
        public bool done;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder)
        {
            Engine.Log("keyboard open: " + text);
            return current = new TouchScreenKeyboard { text = text };
        }
    }
}
