// Stands in for Unity's player loop: messages, coroutines, invokes, game time, destruction and scene loading.
// The console start (stubs/Player) and the tests drive it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<WeakReference<Object>> tracked = new List<WeakReference<Object>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static bool firstSceneLoaded;

        internal static double time, fixedTime, deltaTime;
        internal static bool inFixedStep;
        internal static bool quitRequested;

        /// <summary>Frames run so far.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>Game time run so far, not slowed by Time.timeScale.</summary>
        public static double UnscaledTime { get; private set; }

        /// <summary>Exceptions thrown by the game's code inside a message, coroutine or invoke.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>True once Application.Quit has run OnApplicationQuit.</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>Where the game's data lives: Resources/, Scenes/ and ProjectSettings/ of the build output.</summary>
        public static string DataFolder = AppContext.BaseDirectory;

        static Dictionary<string, int> layers;
        internal static Dictionary<string, int> Layers
        {
            get
            {
                if (layers == null)
                {
                    // Lines "8 Ground": a layer number and its name.
                    layers = new Dictionary<string, int>();
                    foreach (string line in File.ReadAllLines(System.IO.Path.Combine(DataFolder, "ProjectSettings", "Layers.txt")))
                    {
                        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                        if (parts.Length == 2 && !line.StartsWith("#")) layers[parts[1].Trim()] = int.Parse(parts[0]);
                    }
                }
                return layers;
            }
        }

        struct InvokeEntry
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double at;
            public float repeat;
        }

        // ---------- the object world ----------

        internal static void Track(Object o)
        {
            tracked.Add(new WeakReference<Object>(o));
            if (tracked.Count % 4096 == 0) tracked.RemoveAll(w => !w.TryGetTarget(out Object t) || t.destroyed);
        }

        internal static IEnumerable<Object> AllObjects()
        {
            foreach (var w in tracked.ToArray())
                if (w.TryGetTarget(out Object o) && !o.destroyed) yield return o;
        }

        internal static void AddRoot(GameObject go)
        {
            SetLive(go);
            if (!roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        static void SetLive(GameObject go)
        {
            go.live = true;
            foreach (Transform child in go.transform.children) SetLive(child.gameObject);
        }

        internal static List<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToList(); }

        /// <summary>Every object in the scene, parents before children.</summary>
        public static List<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) AddTree(root, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            if (go.destroyed) return;
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) AddTree(child.gameObject, list);
        }

        static List<MonoBehaviour> ActiveBehaviours(bool startedOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && (!startedOnly || mb.started)) list.Add(mb);
            return list;
        }

        // ---------- messages ----------

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message on a behaviour if it has one; an exception is logged, as Unity does.</summary>
        internal static bool Send(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = hasArg && arg != null ? FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0) : FindMethod(mb.GetType(), name, 0) ?? FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            object[] args = new object[m.GetParameters().Length];
            if (args.Length == 1) args[0] = Convert(arg, m.GetParameters()[0].ParameterType);
            Call(mb, m, args);
            return true;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is string s)
            {
                if (type.IsEnum) return Enum.Parse(type, s);
                return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return System.Convert.ChangeType(value, type);
        }

        static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (!mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        // Awake (first time) and OnEnable for every behaviour that has just become active.
        internal static void Enable(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awoken) Awaken(mb);
                else Send(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Enable(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDisable");
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Disable(child.gameObject);
        }

        static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy; }

        // ---------- cloning ----------

        internal static Object Clone(Object original, Action<Transform> place)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Only game objects and components can be instantiated here.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (place != null) place(copy.transform);
            AddRoot(copy);
            if (copy.activeInHierarchy) Enable(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        // Copies what Unity serializes: public (or [SerializeField]) fields of serializable types.
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsInitOnly && Serializable(f.FieldType))
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            object nested = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, nested, map);
            return nested;
        }

        // ---------- destruction ----------

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.live && go.activeInHierarchy) Disable(go);
                SendDestroy(go);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---------- coroutines and invokes ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!Running(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner) co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = FrameCount;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                LogException(e);
                return;
            }
            co.waitingFor = co.routine.Current;
            if (co.waitingFor is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (co.waitingFor is IEnumerator nested) co.waitingFor = StartCoroutine(co.owner, nested);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Running(co.owner)) { co.done = true; continue; }
                object w = co.waitingFor;
                bool ready;
                // Other yield values, WaitForFixedUpdate among them, resume on the next frame
                // after Update; Unity resumes WaitForFixedUpdate after the physics step.
                if (endOfFrame) ready = w is WaitForEndOfFrame;
                else if (co.lastFrame == FrameCount || w is WaitForEndOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.resumeAt;
                else if (w is WWW www) ready = www.isDone;
                else if (w is Coroutine other) ready = other.done;
                else ready = true;
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
        {
            MethodInfo m = FindMethod(owner.GetType(), name, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { owner = owner, method = m, at = time + delay, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                int index = invokes.IndexOf(entry);
                if (index < 0) continue;
                if (!Running(entry.owner)) { invokes.RemoveAt(index); continue; }
                if (entry.at > time) continue;
                if (entry.repeat > 0)
                {
                    InvokeEntry next = entry;
                    next.at += entry.repeat;
                    invokes[index] = next;
                }
                else invokes.RemoveAt(index);
                Call(entry.owner, entry.method, new object[0]);
            }
        }

        // ---------- the player loop ----------

        static float FrameStep { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }

        /// <summary>Runs one frame: Start, FixedUpdate steps with physics, Update, invokes, coroutines,
        /// OnGUI, end-of-frame coroutines, destruction, then a pending scene load.</summary>
        public static void Frame()
        {
            FrameCount++;
            // Every frame advances a fixed step, 1/60 s, or 1/targetFrameRate when that is set (30
            // gives about 0.033 s); Unity measures the real time since the last frame.
            UnscaledTime += FrameStep;
            deltaTime = FrameStep * Time.timeScale;
            time += deltaTime;
            RunStarts();
            // There is no cap like Unity's Time.maximumDeltaTime, so a large Time.timeScale runs
            // as many FixedUpdate steps as the added time holds.
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                foreach (MonoBehaviour mb in ActiveBehaviours(true)) if (Running(mb)) Send(mb, "FixedUpdate");
                Physics2D.Step();
                inFixedStep = false;
                RunStarts();
            }
            // No LateUpdate is sent; Unity sends it to each active behaviour after Update and the
            // coroutines.
            foreach (MonoBehaviour mb in ActiveBehaviours(true)) if (Running(mb)) Send(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            GUI.texts.Clear();
            // OnGUI runs once a frame here; Unity calls it at least twice a frame, for layout and
            // repaint, and again for each input event.
            foreach (MonoBehaviour mb in ActiveBehaviours(true)) if (Running(mb)) Send(mb, "OnGUI");
            RunCoroutines(true);
            ProcessDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            Input.EndFrame();
            if (quitRequested && !HasQuit) Quit();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> pending = ActiveBehaviours(false).Where(mb => !mb.started).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started || !Running(mb)) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        /// <summary>Runs frames for the given seconds of unscaled game time.</summary>
        public static void Run(float seconds)
        {
            double end = UnscaledTime + seconds - 1e-6;
            while (UnscaledTime < end && !HasQuit) Frame();
        }

        /// <summary>Sends OnApplicationQuit to every behaviour and ends the player loop.</summary>
        public static void Quit()
        {
            HasQuit = true;
            foreach (MonoBehaviour mb in ActiveBehaviours(false)) Send(mb, "OnApplicationQuit");
        }

        /// <summary>Sends OnApplicationPause to every behaviour: the app goes to the background (true) or comes back.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours(false)) Send(mb, "OnApplicationPause", paused, true);
        }

        // ---------- scenes ----------

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Loads a scene now: destroys what is not kept, builds the layout, wakes it and sends OnLevelWasLoaded.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in Roots())
                if (!root.persistent) DestroyNow(root);
            // Scene indices come from the layout file names in ordinal order; Unity passes the
            // scene's build-settings index to OnLevelWasLoaded.
            string[] scenes = Directory.GetFiles(System.IO.Path.Combine(DataFolder, "Scenes"), "*.layout").Select(f => System.IO.Path.GetFileNameWithoutExtension(f)).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            List<GameObject> built = Layout.Build(System.IO.Path.Combine(DataFolder, "Scenes", name + ".layout"));
            foreach (GameObject go in built) AddRoot(go);
            foreach (GameObject go in built) Enable(go);
            if (firstSceneLoaded)
                foreach (MonoBehaviour mb in ActiveBehaviours(false)) Send(mb, "OnLevelWasLoaded", Array.IndexOf(scenes, name), true);
            firstSceneLoaded = true;
        }

        /// <summary>Empties the world and sets time and input back, so a test starts clean.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots()) DestroyNow(root);
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            Exceptions.Clear();
            pendingScene = null;
            firstSceneLoaded = false;
            quitRequested = HasQuit = false;
            time = fixedTime = deltaTime = 0;
            Time.timeScale = 1f;
            Application.targetFrameRate = -1;
            Input.Clear();
            PlayerPrefs.Reload();
            Random.Reseed();
        }
    }
}
