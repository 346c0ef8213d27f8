// Stand-in for Unity's player loop and scene loader (engine stub): a simulated 60 fps clock, the
// script messages in Unity's order, Invoke, coroutines, Instantiate, Destroy and scenes built in code
// by the host. EngineHost is the host-facing API of the stand-in (not part of Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static TextWriter Out { get; set; } = Console.Out;
        public static bool QuitRequested { get; internal set; }

        // Build index = order of registration.
        public static void RegisterScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void LoadScene(string name) { Engine.LoadScene(name); }
        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0 && !QuitRequested; n--) Engine.Frame();
        }

        // An asset root kept outside the scene: never started or found; Instantiate clones it live.
        public static GameObject Prefab(string name) { return new GameObject(name) { asset = true }; }
        public static void AddResource(string name, Object asset) { Resources.assets[name] = asset; }

        public static void PressKey(KeyCode k) { Input.keys.taps.Add(k); }
        public static void HoldKey(KeyCode k, bool down) { if (down) Input.keys.held.Add(k); else Input.keys.held.Remove(k); }
        public static void PressButton(string name) { Input.buttons.taps.Add(name); }
        public static void SetAxis(string name, float v) { Input.axes[name] = v; }

        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            Physics2D.Reset();
            Resources.assets.Clear();
            PlayerPrefs.Reset();
            Screen.Reset();
            AudioListener.volume = 1;
            QuitRequested = false;
        }
    }

    public static class Time
    {
        public static float time { get { return (float)(Engine.inFixed ? Engine.fixedTime : Engine.time); } }
        public static float deltaTime { get { return Engine.inFixed ? Engine.FixedStep : Engine.deltaTime; } }
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = Math.Max(0, value); } }
        /// <summary>
        /// This clock advances by exactly 1/60 s on each simulated frame, whatever the wall clock
        /// does, whereas Unity reports the real time elapsed since the player started.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
        public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelLoadTime); } }
    }

    internal static class Engine
    {
        /// <summary>
        /// The fixed step is a constant 0.02 s, which is Unity's default, and this Time class has
        /// no fixedDeltaTime to change it, as Unity's has.
        /// </summary>
        internal const float FixedStep = 0.02f;
        const double Eps = 1e-6;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly List<GameObject> built = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> plain = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        internal static double time, realtime, levelLoadTime, fixedDebt = FixedStep / 2, fixedTime = -fixedDebt;
        internal static float timeScale = 1, deltaTime;
        internal static bool inFixed;
        internal static string levelName = "", pendingLevel;
        static bool building, quitting;
        static long invokeCount;

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal long order;
        }

        internal static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            invokes.Clear();
            coroutines.Clear();
            doomed.Clear();
            built.Clear();
            frame = 0;
            time = realtime = levelLoadTime = 0;
            // Half a step owed from the start: of every six frames the one without a fixed step is the
            // fourth, so a key pressed after whole or half seconds reaches FixedUpdate too.
            fixedDebt = FixedStep / 2;
            fixedTime = -fixedDebt;
            timeScale = 1;
            deltaTime = 0;
            inFixed = building = quitting = false;
            levelName = "";
            pendingLevel = null;
        }

        internal static void Print(string line) { EngineHost.Out.WriteLine(line); }

        // ---- the frame ----

        internal static void Frame()
        {
            if (quitting) return;
            frame++;
            realtime += 1.0 / 60;
            // Each frame lasts exactly 1/60 s scaled by timeScale, so deltaTime is 1/60 at scale 1
            // and 1/120 at scale 0.5, whereas Unity measures the real length of each frame and it
            // varies.
            deltaTime = timeScale / 60f;
            time += deltaTime;
            Input.keys.NextFrame();
            Input.buttons.NextFrame();
            // Start, once, before the first Update: the scripts that were there when the frame began, parents first.
            foreach (MonoBehaviour m in Scripts().Where(m => !m.started).OrderBy(m => Depth(m.transform)).ToList())
            {
                if (m.started || !m.enabled || !Active(m)) continue;
                m.started = true;
                Call(m, "Start");
            }
            Pass("Update");
            RunInvokes();
            RunCoroutines();
            // In this stub the fixed steps, FixedUpdate and the physics step, run after Update,
            // Invoke and coroutines within the same frame, whereas Unity's player loop runs them
            // before Update.
            fixedDebt += deltaTime;
            while (fixedDebt >= FixedStep - Eps)
            {
                fixedDebt -= FixedStep;
                fixedTime += FixedStep;
                inFixed = true;
                Pass("FixedUpdate");
                Physics2D.Step(FixedStep);
                inFixed = false;
            }
            Pass("LateUpdate");
            RunDestroys();
            if (EngineHost.QuitRequested)
            {
                quitting = true;
                foreach (MonoBehaviour m in Scripts()) if (Active(m)) Call(m, "OnApplicationQuit");
                Print("[quit]");
            }
            else if (pendingLevel != null)
            {
                string n = pendingLevel;
                pendingLevel = null;
                LoadScene(n);
            }
        }

        static int Depth(Transform t) { return t.parent == null ? 0 : 1 + Depth(t.parent); }

        // The awake scripts of live active objects, in creation order.
        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
                if (g.Live && g.activeInHierarchy)
                    foreach (Component c in g.components) if (c is MonoBehaviour m && m.awake) list.Add(m);
            return list;
        }

        static void Pass(string message)
        {
            foreach (MonoBehaviour m in Scripts())
                if (m.started && m.enabled && Active(m)) Call(m, message);
        }

        internal static bool Active(Component c) { return !Object.Dead(c) && c.gameObject.Live && c.gameObject.activeInHierarchy; }

        // ---- messages ----

        // The instance methods of that name with at most one parameter, the most derived first.
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
            return methods[(type, name)] = list.ToArray();
        }

        // With a value: the method taking it, else one taking nothing; without: one taking nothing, else one taking a parameter.
        internal static MethodInfo Method(Type type, string name, bool hasValue, object value = null)
        {
            if (!hasValue && plain.TryGetValue((type, name), out MethodInfo known)) return known;
            MethodInfo[] ms = Methods(type, name);
            if (hasValue)
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            MethodInfo best = ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault();
            if (!hasValue) plain[(type, name)] = best;
            return best;
        }

        internal static object[] Args(MethodInfo m, object value)
        {
            ParameterInfo[] p = m.GetParameters();
            if (p.Length == 0) return null;
            Type t = p[0].ParameterType;
            return new[] { value != null && t.IsInstanceOfType(value) ? value : t.IsValueType ? Activator.CreateInstance(t) : null };
        }

        internal static bool Call(MonoBehaviour target, string name, object value = null, bool hasValue = false)
        {
            MethodInfo m = Method(target.GetType(), name, hasValue, value);
            if (m == null) return false;
            Guard(() => m.Invoke(target, Args(m, value)));
            return true;
        }

        // Runs script code; an exception is printed, as Unity logs it, and the loop goes on.
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                StackFrame f = new StackTrace(e, true).GetFrame(0);
                MethodBase where = f?.GetMethod();
                string at = where == null ? "" : " (at " + where.DeclaringType?.Name + "." + where.Name + (f.GetFileLineNumber() > 0 ? ":" + f.GetFileLineNumber() : "") + ")";
                Print("[error] " + e.GetType().Name + ": " + e.Message + at);
            }
        }

        // A message to every script of the object, disabled ones too.
        internal static bool Message(GameObject g, string name, object value, bool hasValue = true)
        {
            bool received = false;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed && Call(m, name, value, hasValue)) received = true;
            return received;
        }

        internal static void SendMessage(GameObject g, string name, object value, bool hasValue)
        {
            if (!Message(g, name, value, hasValue)) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- life cycle ----

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (building)
            {
                g.pending = true;
                built.Add(g);
            }
            else g.liveSince = frame;
        }

        // Awake (once) and OnEnable for the scripts of an object that has become live and active.
        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awake)
            {
                m.awake = true;
                Call(m, "Awake");
            }
            if (m.enabled && !m.signaled && Active(m))
            {
                m.signaled = true;
                Call(m, "OnEnable");
            }
        }

        internal static void Wake(GameObject g, bool children)
        {
            if (!g.Live || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour m && !m.destroyed) Wake(m);
            if (children) foreach (Transform t in g.transform.children.ToArray()) Wake(t.gameObject, true);
        }

        // OnDisable for the scripts below an object that has just gone inactive; their coroutines stop.
        internal static void Deactivated(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour m)) continue;
                foreach (Coroutine co in coroutines) if (co.owner == m) co.done = true;
                if (m.signaled)
                {
                    m.signaled = false;
                    Call(m, "OnDisable");
                }
            }
            foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.self) Deactivated(t.gameObject);
        }

        internal static void Destroy(Object o, float t)
        {
            if (!Object.Dead(o)) doomed.Add(new KeyValuePair<Object, double>(o, time + t));
        }

        static void RunDestroys()
        {
            for (int round = 0; round < 10; round++)
            {
                List<KeyValuePair<Object, double>> due = doomed.FindAll(d => d.Value <= time + Eps);
                if (due.Count == 0) break;
                doomed.RemoveAll(d => d.Value <= time + Eps);
                foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (Object.Dead(o)) return;
            if (o is GameObject g)
            {
                if (g.Live && g.activeInHierarchy) Deactivated(g);
                Kill(g);
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour m && m.awake)
                {
                    if (m.signaled) Call(m, "OnDisable");
                    Call(m, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
            foreach (Component c in g.components)
            {
                if (c is MonoBehaviour m && m.awake) Call(m, "OnDestroy");
                c.destroyed = true;
            }
            g.destroyed = true;
        }

        // ---- Invoke and coroutines ----

        internal static void AddInvoke(MonoBehaviour m, string method, float delay)
        {
            MethodInfo mi = Methods(m.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (mi == null) Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + method + " couldn't be called.");
            else invokes.Add(new Invocation { owner = m, method = method, due = time + delay, order = invokeCount++ });
        }

        // Due invokes in time order; they run on disabled scripts and inactive objects too, as in Unity.
        static void RunInvokes()
        {
            List<Invocation> due = invokes.Where(i => i.due <= time + Eps).OrderBy(i => i.due).ThenBy(i => i.order).ToList();
            foreach (Invocation i in due)
            {
                if (!invokes.Remove(i) || Object.Dead(i.owner)) continue;
                Call(i.owner, i.method);
            }
            invokes.RemoveAll(i => Object.Dead(i.owner));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
        {
            if (!Active(m))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = m, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine to its next yield and notes when it may go on.
        static void Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.wakeFrame = frame + 1;
            c.wakeTime = y is WaitForSeconds w ? time + w.seconds : 0;
            c.waitFor = y as Coroutine ?? (y is IEnumerator e ? StartCoroutine(c.owner, e) : null);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || Object.Dead(c.owner)) c.done = true;
                else if ((c.waitFor == null || c.waitFor.done) && frame >= c.wakeFrame && time + Eps >= c.wakeTime) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject from = original as GameObject ?? (original as Component)?.gameObject;
            // Here only GameObjects and components can be cloned, and anything else throws,
            // whereas Unity's Instantiate also copies other Object types such as
            // ScriptableObjects.
            if (from == null) throw new ArgumentException("Only game objects and components can be instantiated here.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Copy(from, null, map);
            root.name = from.name + "(Clone)";
            root.transform.localPosition = place ? position : from.transform.position;
            root.transform.localRotation = place ? rotation : from.transform.rotation;
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component c && !(c is Transform)) CopyFields(c, (Component)p.Value, map);
            if (!building) Wake(root, true);
            return map[original];
        }

        static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(from.name) { tag = from.tag, layer = from.layer };
            g.self = from.self;
            map[from] = g;
            map[from.transform] = g.transform;
            if (parent != null) g.transform.AttachTo(parent);
            g.transform.localPosition = from.transform.localPosition;
            g.transform.localRotation = from.transform.localRotation;
            g.transform.localScale = from.transform.localScale;
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform t in from.transform.children) Copy(t.gameObject, g.transform, map);
            return g;
        }

        // Scripts: the public and [SerializeField] fields of serializable types; engine components: all
        // their settable state. References into the copied hierarchy point at the copy.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).on = b.on;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly
                || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(CopyValue(x, map));
                return n;
            }
            // Instances of [Serializable] classes and other plain objects come back as the same
            // reference, so the original and the clone share them, whereas Unity's Instantiate
            // gives the clone its own copies of serialized nested objects.
            return v;
        }

        // ---- scenes ----

        // Unloads every object not kept with DontDestroyOnLoad, builds the scene, then wakes its objects
        // and tells the survivors the level was loaded.
        internal static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Print("[scene] " + name);
            List<MonoBehaviour> survivors = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
            {
                GameObject root = g.transform.root.gameObject;
                if (g.destroyed || root.asset) continue;
                if (root.keep) survivors.AddRange(g.components.OfType<MonoBehaviour>().Where(m => m.awake));
                else if (root == g) DestroyNow(g);
            }
            objects.RemoveAll(g => g.destroyed || g.transform.root.gameObject.asset);
            doomed.RemoveAll(d => Object.Dead(d.Key));
            levelName = name;
            levelLoadTime = time;
            building = true;
            built.Clear();
            Guard(scenes[index].Value);
            building = false;
            foreach (GameObject g in built)
            {
                g.pending = false;
                g.liveSince = frame;
            }
            foreach (GameObject g in built.ToArray()) Wake(g, false);
            built.Clear();
            foreach (MonoBehaviour m in survivors) if (Active(m)) Call(m, "OnLevelWasLoaded", index, true);
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < scenes.Count ? scenes[index].Key : null;
        }
    }
}
